/// <summary>
/// Applies a repeating-key XOR to byte buffers in place, with separate running positions for the
/// encrypt and decrypt streams, so each direction continues where its previous buffer ended. Until
/// SetTable supplies a table, Encrypt and Decrypt leave buffers unchanged and IsReady reports
/// false.
/// </summary>
public class Cipher
{
    private byte[] m_table;

    private int m_encryptIndex;
    private int m_decryptIndex;

    private readonly object m_locker = new object();


    public void SetTable(byte[] table)
    {
        lock(m_locker)
            m_table = table;
    }

    public void Encrypt(byte[] buffer)
    {
        if (m_table == null)
            return;

        for (var i = 0; i < buffer.Length; ++i)
            buffer[i] = Next(buffer[i], ref m_encryptIndex);
    }

    private byte Next(byte val, ref int index)
    {
        var ret = val ^ m_table[index];
        if (++index == m_table.Length)
            index = 0;

        return (byte) ret;
    }

    public void Decrypt(byte[] buffer)
    {
        if (m_table == null)
            return;

        for (var i = 0; i < buffer.Length; ++i)
            buffer[i] = Next(buffer[i], ref m_decryptIndex);
    }

    public bool IsReady()
    {
        lock (m_locker)
            return m_table != null;
    }
}
