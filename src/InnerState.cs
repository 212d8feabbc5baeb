using UnityEngine;

//VillageHUD 안에서 사용 될 State Interface
public interface InnerState
{
	/// <summary>
	/// Every call gets the owning VillageHUDScene, so a state need not store its owner.
	/// </summary>
	void Start(VillageHUDScene owner);
	void End(VillageHUDScene owner);
	bool Update(VillageHUDScene owner);
	InnerState GetNextState();
}
