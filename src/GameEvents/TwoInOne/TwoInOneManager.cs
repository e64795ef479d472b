/*
 * Grants two tickets and restarts the box countdown once a rewarded video's effect closes. Start
 * subscribes OnVideoEffectClosed to onVideoEffectClose, and OnVideoWatched calls it directly.
 * Either way the coroutine waits one second; if no free cell exists, it retries every second until
 * one does.
 */
using System.Collections;
using UnityEngine;

namespace GameEvents.TwoInOne 
{
    public class TwoInOneManager : MonoBehaviour
    {
        public static TwoInOneManager Instance;

        [SerializeField] private Tickets.Tickets tickets;

        public System.Action onVideoEffectClose;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            onVideoEffectClose += OnVideoEffectClosed;
        }

        [ContextMenu("On Video Watched")]
        public void OnVideoWatched()
        {
            OnVideoEffectClosed();
        }

        public void OnVideoEffectClosed()
        {
            StartCoroutine(GiveTicketsCoroutine(1));
        }

        private IEnumerator GiveTicketsCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (Map.Instance.IsFreeCellAvailable())
            {
                tickets.AddTickets(2);
                // TwoInOneBoxSpawner must sit on this same GameObject.
                GetComponent<TwoInOneBoxSpawner>().StartTimer();
            }
            else 
            {
            StartCoroutine(GiveTicketsCoroutine(1));
            }
        }
    } 
}
