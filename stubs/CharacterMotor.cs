// Stand-in for CharacterMotor, the Unity Standard Assets character controller script: moves by its velocity.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    [System.Serializable]
    public class CharacterMotorMovement
    {
        public Vector3 velocity;
    }

    public CharacterMotorMovement movement = new CharacterMotorMovement();

    void Update()
    {
        transform.position += movement.velocity * Time.deltaTime;
    }
}
