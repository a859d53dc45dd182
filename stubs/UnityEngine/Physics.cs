// A plain stand-in for the Unity engine, so the scripts in src/ build and run outside it:
// box colliders, a character controller that stops against them, and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>A box of size centred on its transform's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(Vector3 center, Vector3 otherSize)
		{
			Vector3 position = transform.position;
			for (int axis = 0; axis < 3; axis++)
				if (Math.Abs(position[axis] - center[axis]) >= (size[axis] + otherSize[axis]) / 2f - Physics.skin) return false;
			return true;
		}
	}

	public class CharacterController : Collider
	{
		public CollisionFlags collisionFlags;
		[NonSerialized] internal HashSet<Collider> triggersInside = new HashSet<Collider>();

		/// <summary>Moves axis by axis, stopping against enabled solid colliders outside its own hierarchy.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled) return CollisionFlags.None;
			CollisionFlags flags = CollisionFlags.None;
			Vector3 position = transform.position;
			List<Collider> solids = Engine.Components<Collider>().Where(c => c.enabled && !c.isTrigger && !Physics.IsWithin(c.transform, transform)).ToList();
			for (int axis = 0; axis < 3; axis++)
			{
				if (motion[axis] == 0) continue;
				position[axis] += motion[axis];
				foreach (Collider solid in solids)
				{
					if (!solid.Overlaps(position, size)) continue;
					float face = solid.transform.position[axis] + Math.Sign(motion[axis]) * -solid.size[axis] / 2f;
					position[axis] = face - Math.Sign(motion[axis]) * size[axis] / 2f;
					flags |= axis != 1 ? CollisionFlags.Sides : motion[axis] < 0 ? CollisionFlags.Below : CollisionFlags.Above;
				}
			}
			transform.position = position;
			collisionFlags = flags;
			Physics.CheckTriggers(this);
			return flags;
		}
	}

	static class Physics
	{
		internal const float skin = 0.0001f;

		internal static bool IsWithin(Transform t, Transform root)
		{
			for (; t != null; t = t.parent)
				if (t == root) return true;
			return false;
		}

		/// <summary>Sends OnTriggerEnter and OnTriggerExit when an enabled controller starts or stops overlapping an enabled trigger.</summary>
		internal static void CheckTriggers(CharacterController controller)
		{
			if (!controller.enabled || controller.destroyed)
			{
				controller.triggersInside.Clear();
				return;
			}
			List<Collider> triggers = Engine.Components<Collider>().Where(c => c.enabled && c.isTrigger && c.Overlaps(controller.transform.position, controller.size)).ToList();
			List<Collider> left = controller.triggersInside.Where(t => !triggers.Contains(t) && t.enabled && !t.destroyed && t.gameObject.activeInHierarchy).ToList();
			List<Collider> entered = triggers.Where(t => !controller.triggersInside.Contains(t)).ToList();
			controller.triggersInside = new HashSet<Collider>(triggers);
			foreach (Collider trigger in entered) Send("OnTriggerEnter", trigger, controller);
			foreach (Collider trigger in left) Send("OnTriggerExit", trigger, controller);
		}

		static void Send(string message, Collider trigger, CharacterController controller)
		{
			trigger.SendMessage(message, controller);
			controller.SendMessage(message, trigger);
		}
	}
}
