// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour of the Unity 4 engine: the
// script base class with its messages, coroutines and invokes, run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner == null ? null : owner.transform; } }
		public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool active { get { return owner.active; } set { owner.active = value; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set { Engine.SetEnabled(this, value); }
		}
		public bool isActiveAndEnabled { get { return enabledFlag && owner != null && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var routine = Engine.CallMethod(this, methodName, value, value != null) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
