/*
 * Names twelve forge dialogs, covering upgrades, option and value changes, sockets, synthesis, and
 * rune and pet work.
 */
namespace Assets.Script.Engine
{
    public enum ForgeMenuDialogType
    {
        Upgrade,
        LevelUp,
        MagicChange,
        OptionChange,
        ExistingOptionChange,
        ValueChange,
        ItemSocket,
        Synthetic,
        RuneUpgrade,
        RuneCompose,
        PetUpgrade,
        PetEvolution
    }
}
