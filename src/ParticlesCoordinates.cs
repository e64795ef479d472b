/*
 * Serializable list of 2D cell positions for Unity serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ParticlesCoordinates
{
	public List<Vector2> CellsPositions;
}
