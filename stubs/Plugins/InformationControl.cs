// Stand-in for the NC information display service (the notice shown at start): it is handed no information, so it shows nothing.
using UnityEngine;

namespace NC.InfoDisplay
{
	public class InformationControl : MonoBehaviour
	{
		public void ShowNCInfo(bool isForce)
		{
		}
	}
}
