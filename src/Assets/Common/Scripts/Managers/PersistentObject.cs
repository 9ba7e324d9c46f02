/*
 * Keeps its GameObject alive across scene loads by calling DontDestroyOnLoad in Awake.
 */
using UnityEngine;
using MonoBehaviour = BRIRENEX.Common.Core.MonoBehaviorBase;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
	public class PersistentObject : MonoBehaviour
	{
		 protected override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(this);
		}
	}
}
