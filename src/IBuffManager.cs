/*
 * Declares a buff holder's contract. Update advances it by elapsed time, ApplyBuff takes a per-TT
 * probability while ForceApplyBuff takes none, and the other members remove, query, hide or tear
 * down buffs.
 */
using Assets.Script.Engine;

public interface IBuffManager
{
	void Update(float deltaTime);

	bool ApplyBuff(BuffTypeID typeID, int level, int probabilityPerTT, int currentGeneration, CreatureScript origin, int seedDamage, bool isLaunched_ForEachClient);

	bool ForceApplyBuff(BuffTypeID typeID, int level, int currentGeneration, CreatureScript origin, int seedDamage);

	bool IsPoisoning { get; }

	void CountingDefeat();

	void CountingAttack();

	void RemoveBuff(BuffTypeID typeID);

	void Clear(bool checkRemainDie = false);

	void Destroy();

	bool HasBuff(BuffTypeID typeID);

	float GetBuffTime(BuffTypeID typeID);

	/// <summary>
	/// Returns a Handle meant to be passed back to UnLockDebuffImmunity, pairing each lock with its
	/// own release.
	/// </summary>
	Handle LockDebuffImmunity();

	void UnLockDebuffImmunity(Handle handle);

	void RemoveAllDebuff();

	void TagIn();

	void TagOut();

	void Hide(bool hide);
}
