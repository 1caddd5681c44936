// Stand-in for the runtime helpers of the engine's script compiler (Boo.Lang.Runtime.RuntimeServices
// and UnityScript.Lang.UnityRuntimeServices): the calls that the scripts make, done by reflection.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator (object lhs, object rhs) {
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			return Equals (lhs, rhs);
		}
		public static bool ToBool (object o) {
			if (o is UnityEngine.Object)
				return (UnityEngine.Object)o;
			if (o is bool)
				return (bool)o;
			return o != null;
		}
		/// <summary>
		/// Returns the value unconverted, unlike Boo's Coerce, which converts it to toType.
		/// </summary>
		public static object Coerce (object value, Type toType) { return value; }
		public static object GetProperty (object target, string name) {
			PropertyInfo p = target.GetType ().GetProperty (name);
			return p != null ? p.GetValue (target, null) : target.GetType ().GetField (name).GetValue (target);
		}
		public static void SetProperty (object target, string name, object value) {
			PropertyInfo p = target.GetType ().GetProperty (name);
			if (p != null)
				p.SetValue (target, value, null);
			else
				target.GetType ().GetField (name).SetValue (target, value);
		}
		public static string op_Addition (string lhs, string rhs) { return lhs + rhs; }
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object Invoke (object target, string name, object[] args, Type scriptBaseType) {
			// Finds only a parameterless method and ignores scriptBaseType, unlike the engine's
			// Invoke.
			return target.GetType ().GetMethod (name, Type.EmptyTypes).Invoke (target, args);
		}
	}
}
