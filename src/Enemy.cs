using UnityEngine;

public class Enemy : MonoBehaviour {

    // Data
    public float maxSpeed;
    public float cowerSpeed;
    public float cowerDuration;
    public float steeringForce;

    // Collision avoidance
    public float avoidanceDistance;
    public float avoidanceForce;
    [Range(0, 360)]
    public float avoidanceAngle;

    // Attack
    public float attackDamage;
    public float attackRange;
    public float attackSpeed;

    // View
    [Range(0, 360)]
    public float viewAngle;
    public float viewRadius;
    public Vector2 view;

    public LayerMask obstacleLayer;

    private Vector2 velocity;
    private float speed;

    // Use this for initialization
    void Start ()
    {
        view = Vector2.up;
    }
	
    // Calculates the AI's steering direction
    public Vector3 CalculateSteering(Vector2 desiredView)
    {
        // Steering is calculating the direction of travel by the subtraction of the current direction by the desired one
        Vector2 steering = desiredView - view;

        // Steering force is limited and tuned via the editor
        steering = Vector3.ClampMagnitude(steering * steeringForce, steeringForce);

        // returns steering direction
        return steering;
    }
    
    // Collision avoidance spawns two rays in the direction of movement to detect close line acceleration collisions
    // Handled in the oppoiste direction of travel depending on the angle i.e coming in hot to the right of the character will make it sharpen its traveling angle to the right
    public Vector3 CollisionAvoidance()
    {
        Vector2 avoidanceForce = new Vector2();

        // Left and right view angle vectors
        Vector3 rightDir = Quaternion.AngleAxis(avoidanceAngle * 0.5f, Vector3.forward) * view;
        Vector3 leftDir = Quaternion.AngleAxis(-avoidanceAngle * 0.5f, Vector3.forward) * view;

        // Left and Right ray cast
        RaycastHit2D[] rays = new RaycastHit2D[2];
        rays[0] = Physics2D.Raycast(transform.position, rightDir, avoidanceDistance, obstacleLayer);
        rays[1] = Physics2D.Raycast(transform.position, leftDir, avoidanceDistance, obstacleLayer);

        // if it hit an object check how close it was and apply force accordingly in the direction
        for (int i = 0; i < rays.Length; ++i)
        {
            // Both rays hit only colliders on obstacleLayer.
            if (rays[i])
            {
                // Closer hits give more force: a hit at a quarter of the range yields 75% of
                // avoidanceForce along the surface normal.
                float deviation = rays[i].distance / avoidanceDistance;
                avoidanceForce += rays[i].normal * this.avoidanceForce * (1 - deviation);
            }
        }

        return avoidanceForce;
    }

    public bool WithinView(GameObject target)
    {
        Vector3 targetPos = target.transform.position;
        Vector3 toTarget = targetPos - transform.position;
        float sqrDistance = toTarget.sqrMagnitude;

        // If its close enough and is within the specified view rendering angle
        if (sqrDistance < viewRadius * viewRadius && Vector2.Angle(view, toTarget.normalized) < viewAngle * 0.5f) // normalized is now a unit vector
        {
            return true;
        }

        return false;

    }

    // Implementation of going to a waypoint via steering and corner avoidance
    public bool MoveTo(Vector3 point)
    {
        // Calculates the displacement from the point
        Vector3 current = GetComponent<Rigidbody2D>().position;
        Vector2 displacement = point - current;

        // Speed is constant right now
        speed = maxSpeed;

        // Calculates current velocity via avoidance and direction
        Vector2 avoidance = CollisionAvoidance();

        // If no object is close enough to warrange changing direction continue with steering
        if (avoidance.sqrMagnitude < 1f)
        {
            Vector2 steering = CalculateSteering(displacement.normalized);
            velocity += steering;
        }
        else
        {
            velocity += avoidance;
        }

        // Update the enemies current view
        view = velocity.normalized;

        // Apply the velocity from the direction of travel to the enemy
        velocity = view * speed;
        GetComponent<Rigidbody2D>().AddForce(velocity);

        // Checks if the agent is close enough to continue to the next waypoint
        if (displacement.sqrMagnitude < 1.0f)
        {
            return true;
        }

        return false;
    }

    // Backwards movement for the cower state
    public void MoveBack()
    {
        // the only difference is the inverse of the calculation of velocity and reapplication of force
        velocity = view * -cowerSpeed;
        GetComponent<Rigidbody2D>().AddForce(velocity);
    }

	public void LookAt(Vector3 newView)
    {
        Vector2 steering = CalculateSteering(newView);
        // Turns view toward newView by a unit step in the steering direction, then renormalizes to
        // keep it a unit vector.
        view += steering.normalized;
        view.Normalize();
    }
}
