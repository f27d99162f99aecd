// Stand-in for the engine's standard CharacterMotor script: moves its object along
// inputMoveDirection at maxForwardSpeed while its CharacterController is enabled.
using System;
using UnityEngine;

[Serializable]
public class CharacterMotorMovement
{
	public float maxForwardSpeed = 10f;
}

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection = Vector3.zero;
	public CharacterMotorMovement movement = new CharacterMotorMovement();

	void Update()
	{
		if (GetComponent<CharacterController>().enabled)
			transform.position += inputMoveDirection * movement.maxForwardSpeed * Time.deltaTime;
	}
}
