/*
 * Registered through IocTypeMap as an IFacebookSessionFinalizer that ends no session and only
 * writes a debug log line.
 */
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Social.Facebook
{
	[IocTypeMap(typeof(IFacebookSessionFinalizer), true, false)]
	public class FakeFacebookSessionFinalizer : IFacebookSessionFinalizer
	{
		public FakeFacebookSessionFinalizer()
		{
		}

		public void FinalizeSession()
		{
			Debug.Log("Fake session finalized");
		}
	}
}
