/*
 * Places the first ParticlesDisplayer found at a position, then has the first ParticlesPlayer emit
 * count particles; with either absent, nothing happens.
 */
using UnityEngine;

/// <summary>
/// The overlay particle layer: ParticlesDisplayer places it, ParticlesPlayer emits.
/// </summary>
public static class OverlayParticles
{
    public static void ShowParticles(int count, Vector3 position)
    {
        // The search runs on every call, so layers added or removed later are found.
        ParticlesDisplayer[] displayers = Object.FindObjectsOfType<ParticlesDisplayer>();
        ParticlesPlayer[] players = Object.FindObjectsOfType<ParticlesPlayer>();
        if (displayers.Length == 0 || players.Length == 0)
        {
            return;
        }

        displayers[0].MoveToPosition(position);
        players[0].ShowParticles(count);
    }
}
