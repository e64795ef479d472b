namespace StickyFinger
{
	public class BoxButton : UnityEngine.MonoBehaviour
	{
		public void OnClick_Box()
		{
			SingletonBehaviour<GoldenFinger>.Instance.GiveGoldenFingerForFree();
		}
	}
}
