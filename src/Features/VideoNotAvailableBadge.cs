/*
 * Shows a "video not available" badge after a video button is pressed while AdsManager reports no
 * video. The anyPanelActive flag gates the badge, and Update hides it every frame once the flag is
 * false. The flag is cleared by HideBadge three seconds after the last click, or by
 * CloseAnyPanelWithVideoButton.
 */
using UnityEngine;

namespace Features
{
    public class VideoNotAvailableBadge : MonoBehaviour
    {
        [SerializeField] 
        private GameObject badge;

        private bool anyPanelActive;
        
        public void OnClick_AnyVideoButton()
        {
            anyPanelActive = !AdsManager.Instance.IsVideoAvailable();
            badge.SetActive(!AdsManager.Instance.IsVideoAvailable());
            // Cancelling first means repeated clicks restart the 3 s window instead of stacking
            // hides.
            CancelInvoke("HideBadge");
            Invoke("HideBadge", 3f);
        }


        public void CloseAnyPanelWithVideoButton()
        {
            anyPanelActive = false;
        }

        private void Update()
        {
            // During the first 5 s after level load the badge is not refreshed here, but it can
            // still be hidden by the next check.
            if (Time.timeSinceLevelLoad > 5f && anyPanelActive)
            {
                badge.SetActive(!AdsManager.Instance.IsVideoAvailable());            
            }

            if (!anyPanelActive)
            {
                badge.SetActive(false);
            }
        }

        private void HideBadge()     
        {
            anyPanelActive = false;
            badge.SetActive(false);
        }
    }
}
