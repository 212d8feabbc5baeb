/*
 * Lets every operation be yielded from a Unity coroutine: MoveNext returns true until IsDone does,
 * and Current is always null. By default Error is an empty string and RequestAbort does nothing.
 */
using System.Collections;

/// <summary>
/// アセットバンドルのオペレーション.
/// </summary>
public abstract class AssetBundleLoadOperation : IEnumerator {
    /// <summary>
    /// 進める.
    /// </summary>
    /// <returns>終了したらfalseを返し、コルーチンの修了を伝える.</returns>
    public abstract bool Update();

    /// <summary>
    /// 終了しているか.
    /// </summary>
    public abstract bool IsDone();

    public object Current {
        get { return null; }
    }

    public virtual string Error {
        get { return string.Empty; }
    }

    public bool MoveNext() {
        return !IsDone();
    }

    public void Reset() {
    }

    public virtual void RequestAbort() {
    }
}
