/*
 * Publishes the most recently awakened instance through a static field, so other code can call
 * OnMinionTap.
 */
using UnityEngine;

namespace Features.MergeByTap
{
	public class MergeByTap : MonoBehaviour
	{
		public static MergeByTap Instance;
		
		private void Awake()
		{
			Instance = this;
		}

		public void OnMinionTap(Minion m)
		{
		}
	}
}
