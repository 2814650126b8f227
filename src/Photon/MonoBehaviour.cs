/*
 * Base class whose photonView property looks up the PhotonView once, then reuses the cached
 * result.
 */
using UnityEngine;


namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		private PhotonView pvCache;

		
		public PhotonView photonView
		{
			get
			{
				if (this.pvCache == null)
				{
					this.pvCache = PhotonView.Get(this);
				}
				return this.pvCache;
			}
		}

	}
}
