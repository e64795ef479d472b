/*
 * Clicking the sticky finger box starts GoldenFinger's free boost, which removes the box and frees
 * its cell.
 */
namespace StickyFinger
{
	public class BoxButton : UnityEngine.MonoBehaviour
	{
		public void OnClick_Box()
		{
			GoldenFinger.Instance.GiveGoldenFingerForFree();
		}
	}
}
