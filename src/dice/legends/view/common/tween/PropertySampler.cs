/*
 * Base for samplers that write into a public instance property of the serialized target, looked up
 * by name through reflection in Awake. Subclasses turn t into a value and pass it to
 * Property.SetValue on Target.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
	public abstract class PropertySampler : MonoBehaviour, ISampler
	{
		[SerializeField]
		private UnityEngine.Object _target;

		[SerializeField]
		private string _memberName;

		protected PropertyInfo Property { get; private set; }

		protected object Target
		{
			get
			{
				return _target;
			}
		}

		public void Awake()
		{
			var type = _target.GetType();
			Property = type.GetProperty(_memberName, BindingFlags.Instance | BindingFlags.Public);
			// A name that matches no public instance property is only logged, and Property stays
			// null.
			if (Property == null)
			{
				Debug.LogError(String.Format("Member {0} not found in {1}", _memberName, type));
			}
		}

		public abstract void Sample(float t);
	}
}
