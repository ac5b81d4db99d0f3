// Stand-in for the Unity engine (not Unity): objects, components and behaviours, with the
// lifecycle and coroutines that the Runner drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		private string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		private static bool isNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isNull(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object FindObjectOfType(Type _type)
		{
			Object[] found = FindSceneObjectsOfType(_type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>The live objects of active game objects, in creation order.</summary>
		public static Object[] FindSceneObjectsOfType(Type _type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Runner.sObjects)
			{
				if (go.mDestroyed || !go.active) continue;
				if (_type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.mComponents)
					if (!c.mDestroyed && _type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object _obj) { Destroy(_obj, 0f); }

		/// <summary>Destroyed once _t seconds of game time have passed.</summary>
		public static void Destroy(Object _obj, float _t)
		{
			if (!isNull(_obj)) Runner.sDestroyQueue.Add(new KeyValuePair<Object, float>(_obj, Time.time + _t));
		}

		public static void DontDestroyOnLoad(Object _obj)
		{
			GameObject go = _obj as GameObject ?? (_obj as Component).gameObject;
			go.mKeep = true;
		}

		internal virtual void destroyNow() { mDestroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mKeep;
		private Transform mTransform;

		public bool active = true;

		public GameObject() : this("New Game Object") {}

		public GameObject(string _name)
		{
			name = _name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			Runner.sObjects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>Awake runs at once; Start waits for the next frame, before the first Update.</summary>
		public Component AddComponent(Type _type)
		{
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			Runner.sComponents.Add(c);
			// Awake is called even when the game object is inactive, where Unity waits until it is
			// activated; no OnEnable is sent.
			Runner.invoke(c, "Awake");
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type _type)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && _type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type _type) { return mComponents.FindAll(c => !c.mDestroyed && _type.IsInstanceOfType(c)).ToArray(); }

		/// <summary>
		/// Matches the whole name only: Unity also takes a path with '/' and follows it down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string _name)
		{
			foreach (GameObject go in Runner.sObjects)
				if (!go.mDestroyed && go.active && go.name == _name) return go;
			return null;
		}

		/// <summary>
		/// No OnDestroy or OnDisable is sent to the behaviours, unlike Unity.
		/// </summary>
		internal override void destroyNow()
		{
			if (mDestroyed) return;
			base.destroyNow();
			foreach (Transform child in new List<Transform>(mTransform.mChildren)) child.gameObject.destroyNow();
			foreach (Component c in mComponents) c.mDestroyed = true;
			mTransform.parent = null;
			Runner.sObjects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }

		internal override void destroyNow()
		{
			base.destroyNow();
			mGameObject.mComponents.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: turning it off or on sends no OnDisable or OnEnable, as Unity's property
		/// does.
		/// </summary>
		public bool enabled = true;
	}

	/// <summary>What a coroutine may yield besides null, a number, an IEnumerator, a WWW or an AsyncOperation.</summary>
	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float _seconds) { mSeconds = _seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mMethodName;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;
		internal float mWaitUntil;
		internal int mLastFrame = -1;
		internal bool mDone;

		internal bool ready()
		{
			if (mLastFrame == Time.frameCount) return false;
			if (mWait is WaitForSeconds) return Time.time >= mWaitUntil;
			if (mWait is WWW) return ((WWW)mWait).isDone;
			if (mWait is AsyncOperation) return ((AsyncOperation)mWait).isDone;
			if (mWait is Coroutine) return ((Coroutine)mWait).mDone;
			return true;
		}

		/// <summary>Runs to the next yield; a yielded IEnumerator runs nested until it ends.</summary>
		internal void step()
		{
			mLastFrame = Time.frameCount;
			while (mStack.Count > 0)
			{
				IEnumerator top = mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); mStack.Clear(); break; }
				if (!more) { mStack.Pop(); continue; }
				if (top.Current is IEnumerator) { mStack.Push((IEnumerator)top.Current); continue; }
				mWait = top.Current;
				if (mWait is WaitForSeconds) mWaitUntil = Time.time + ((WaitForSeconds)mWait).mSeconds;
				return;
			}
			mDone = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator _routine) { return startCoroutine(_routine, null); }

		public Coroutine StartCoroutine(string _methodName)
		{
			return startCoroutine((IEnumerator)Runner.invoke(this, _methodName), _methodName);
		}

		private Coroutine startCoroutine(IEnumerator _routine, string _methodName)
		{
			Coroutine co = new Coroutine();
			co.mOwner = this;
			co.mMethodName = _methodName;
			co.mStack.Push(_routine);
			co.step();
			if (!co.mDone) Runner.sCoroutines.Add(co);
			return co;
		}

		public void StopCoroutine(string _methodName)
		{
			Runner.sCoroutines.RemoveAll(co => co.mOwner == this && co.mMethodName == _methodName);
		}

		public void StopAllCoroutines()
		{
			Runner.sCoroutines.RemoveAll(co => co.mOwner == this);
		}
	}

	public class Transform : Component
	{
		internal List<Transform> mChildren = new List<Transform>();
		private Transform mParent;
		private Vector3 mLocalPosition;

		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Only the parent's position is added; Unity also applies the parent's rotation and
			// scale, so under a scaled parent the world position differs from Unity's.
			get { return mParent == null ? mLocalPosition : mParent.position + mLocalPosition; }
			set { mLocalPosition = mParent == null ? value : value - mParent.position; }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 world = position;
				if (mParent != null) mParent.mChildren.Remove(this);
				mParent = value;
				if (mParent != null) mParent.mChildren.Add(this);
				position = world;
			}
		}

		public void Translate(Vector3 _translation) { position = position + _translation; }
		public Transform GetChild(int _index) { return mChildren[_index]; }
		public int GetChildCount() { return mChildren.Count; }
	}
}
