/*
 * Pulls this object toward a target at a speed given by Move.
 */
using UnityEngine;

public class MoveParticles : MonoBehaviour
{
	private bool _isMoving;
	private Transform _target;
	private float _speed = 5f;

	public void Move(Transform target, float speed)
	{
		print("move");
		_target = target;
		_speed = speed;
		_isMoving = true;
	}

	void Update()
	{
		if (_isMoving && _target != null)
		{
			// Each frame, the object covers speed × deltaTime of the remaining gap, so it slows
			// down as it nears the target. For example, 5 × 0.02 moves it 10% of the gap. If the
			// target is destroyed, it stops.
			transform.position = Vector3.Lerp(transform.position, _target.position, _speed * Time.deltaTime);
		}
	}
}
