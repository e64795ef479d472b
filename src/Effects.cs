/*
 * Declares an empty singleton component with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class Effects : SingletonBehaviour<Effects>
{
}
