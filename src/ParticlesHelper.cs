/*
 * Adds an editor context-menu entry that shows 10 overlay particles at the origin.
 */
using UnityEngine;

public class ParticlesHelper : MonoBehaviour
{
   [ContextMenu("ShowParticles")]
   public void ShowParticles()
   {
       OverlayParticles.ShowParticles(10, Vector3.zero);
   }
}
