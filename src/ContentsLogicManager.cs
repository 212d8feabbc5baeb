/*
 * Holds at most one logic object per IContentsLogic type, keyed by that type, and creates and
 * initializes it on the first Get. Clear and ClearAll call Release before removing entries, so a
 * later Get builds and initializes a fresh instance.
 */
using System;
using System.Collections.Generic;

public abstract class IContentsLogic
{
    public abstract void Initialize();
    public abstract void Release();
}

public class ContentsLogicManager
{
    public ContentsLogicManager()
    {
    }

    public TLogic Get<TLogic>() where TLogic : IContentsLogic, new()
    {
        var type = typeof(TLogic);

        IContentsLogic gameplayLogic = null;
        // Initialize runs once, before the new instance is stored.
        if(m_logicRepository.TryGetValue(type, out gameplayLogic) == false)
        {
            gameplayLogic = new TLogic();
            gameplayLogic.Initialize();
            m_logicRepository.Add(type, gameplayLogic);
        }

        return gameplayLogic as TLogic;
    }

    public void Clear(Type key)
    {
        if(m_logicRepository.ContainsKey(key) == false)
        {
            return;
        }

        var logic = m_logicRepository[key];
        logic.Release();
        m_logicRepository.Remove(key);
    }

    /// <summary>
    /// Releases every stored logic, then empties the repository.
    /// </summary>
    public void ClearAll()
    {
        var enu = m_logicRepository.GetEnumerator();
        while(enu.MoveNext())
        {
            enu.Current.Value.Release();
        }

        m_logicRepository.Clear();
    }


    private Dictionary<Type, IContentsLogic> m_logicRepository = new Dictionary<Type, IContentsLogic>();
}
