/*
 * Collecting a falling gem adds one gem and destroys its object.
 */
using UnityEngine;

namespace GemsRain 
{
    public class FallingGem : MonoBehaviour
    {
        public void OnClick_Collect()
        {
            GameManager.Instance.AddGems(1);
            Destroy(this.gameObject);
        }
    } 
}
