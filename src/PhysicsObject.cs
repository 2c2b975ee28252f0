using UnityEngine;

/// <summary>
/// Moves a character through its kinematic Rigidbody2D under gravity: subclasses set
/// targetVelocity.x to walk and velocity.y to jump in UpdatePlayer, which runs every frame. Each
/// physics step it slides along x, then falls along y, stopping at solid colliders; grounded is true
/// while it stands on one.
/// </summary>
public class PhysicsObject : MonoBehaviour
{
	public float gravityModifier = 2.8f;
	const float minGroundNormalY = 0.65f;

	protected Vector2 targetVelocity;
	protected Vector2 velocity;
	protected bool grounded;
	protected Rigidbody2D rb2d;

	const float minMoveDistance = 0.001f;
	const float shellRadius = 0.01f;
	RaycastHit2D[] hitBuffer = new RaycastHit2D[16];

	protected virtual void UpdatePlayer()
	{
	}

	void Update()
	{
		UpdatePlayer();
	}

	void FixedUpdate()
	{
		if (rb2d == null)
			rb2d = GetComponent<Rigidbody2D>();

		velocity += gravityModifier * Physics2D.gravity * Time.deltaTime;
		velocity.x = targetVelocity.x;
		grounded = false;

		Vector2 deltaPosition = velocity * Time.deltaTime;
		Movement(new Vector2(deltaPosition.x, 0), false);
		Movement(new Vector2(0, deltaPosition.y), true);
	}

	void Movement(Vector2 move, bool yMovement)
	{
		float distance = move.magnitude;
		if (distance > minMoveDistance)
		{
			int count = rb2d.Cast(move, hitBuffer, distance + shellRadius);
			for (int i = 0; i < count; i++)
			{
				Vector2 normal = hitBuffer[i].normal;
				if (yMovement && normal.y > minGroundNormalY)
				{
					grounded = true;
				}
				// Landing or bumping a ceiling stops the fall or the rise.
				if (yMovement && Vector2.Dot(velocity, normal) < 0)
				{
					velocity.y = 0;
				}
				float modifiedDistance = hitBuffer[i].distance - shellRadius;
				distance = modifiedDistance < distance ? modifiedDistance : distance;
			}
			if (distance < 0)
				distance = 0;
		}
		rb2d.position = rb2d.position + move.normalized * distance;
	}
}
