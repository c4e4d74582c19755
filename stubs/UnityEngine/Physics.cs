// Stands in for the Unity engine: 2D colliders, bodies and the point query.
using System;
using System.Linq;

namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
	}

	public abstract class Collider2D : Component
	{
		public PhysicsMaterial2D sharedMaterial;

		internal abstract bool Contains(Vector2 point);
	}

	// Its radius comes from its sprite's size and the object's scale.
	public class CircleCollider2D : Collider2D
	{
		internal override bool Contains(Vector2 point)
		{
			var sprite = GetComponent<SpriteRenderer>()?.sprite;
			if (sprite == null)
			{
				return false;
			}
			var scale = transform.localScale;
			float radius = Math.Max(sprite.rect.width, sprite.rect.height) / sprite.pixelsPerUnit / 2 * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			float dx = point.x - transform.position.x, dy = point.y - transform.position.y;
			return dx * dx + dy * dy <= radius * radius;
		}
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		Vector2 velocity;

		// One physics step of 0.02 s of the force on a body of mass 1 sets it drifting.
		public void AddForce(Vector2 force)
		{
			velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
		}

		void Update()
		{
			var p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * Time.deltaTime, p.y + velocity.y * Time.deltaTime, p.z);
		}
	}

	public static class Physics2D
	{
		// The collider of an active object that contains the point, else null.
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return GameObject.scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider2D>()).FirstOrDefault(c => c != null && c.Contains(point));
		}
	}
}
