/*
 * The pilot's flight physics, a component beside FlightControlled. FlightControlled hands it the
 * Rigidbody2D in SetupCharacter, calls Rotate and AddForce every fixed step while the game is in
 * flight, and passes bounces, direction flips and fly-to orders on to it.
 */
using UnityEngine;

public interface IForce
{
    Rigidbody2D rigidBody2D { get; set; }

    void FlyToLocation(Vector3 location);
    void Rotate();
    void AddForce();
    void BounceForce(Vector2 force);
    void FlipDirection();

    //z angle of the pilot, 0..360
    float GetRotationValue();
}
