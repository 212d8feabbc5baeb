// Stand-in for the Unity engine: Animation, the legacy clip player; there are no clips, so nothing plays.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		/// <summary>False: there is no clip to play.</summary>
		public bool Play()
		{
			return false;
		}

		public bool Play(string animation)
		{
			return false;
		}
	}
}
