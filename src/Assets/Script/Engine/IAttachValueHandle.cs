/*
 * Handle whose only member is Dispose, for releasing an attached value.
 */
namespace Assets.Script.Engine
{
    public interface IAttachValueHandle
    {
        void Dispose();
    }
}
