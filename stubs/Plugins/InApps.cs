// Stand-in for the push notice service's start-up script (InApps, namespace dalvoLia). There is
// no network here, so the device is registered nowhere; it prints what it would do.
using UnityEngine;

namespace dalvoLia
{
	public class InApps : MonoBehaviour
	{
		public void InitOneSignal()
		{
			Engine.Print("[Push notices] would register this device for push notices (no network here)");
		}
	}
}
