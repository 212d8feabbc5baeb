/*
 * Lets motion sound code read a per-creature volume from its owner.
 */
namespace Assets.Script
{
    public interface IMotionSoundOwner
    {
        float AudioVolumeForCreature { get; }
    }
}   //  namespace Assets.Script
