// Part of the engine stand-in: finds and calls Unity messages (Awake, Update, OnTriggerEnter...) by name, the most derived declaration winning.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Messages {
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<string, MethodInfo> _cache = new Dictionary<string, MethodInfo>();

		// a method of that name taking argCount arguments, or none; the first declaring type from the most derived wins
		internal static MethodInfo Find(Type type, string name, int argCount) {
			string key = type.AssemblyQualifiedName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (_cache.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType) {
				MethodInfo zeroArgs = null;
				foreach (MethodInfo m in t.GetMethods(Flags)) {
					if (m.Name != name || m.IsGenericMethodDefinition) {
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == argCount) {
						found = m;
						break;
					}
					if (count == 0) {
						zeroArgs = m;
					}
				}
				found = found ?? zeroArgs;
				if (found != null) {
					break;
				}
			}
			_cache[key] = found;
			return found;
		}

		internal static bool Send(object target, string name, object[] args) {
			MethodInfo method = Find(target.GetType(), name, args == null ? 0 : args.Length);
			if (method == null) {
				return false;
			}
			try {
				method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Host.ReportException(e.InnerException);
			}
			return true;
		}
	}
}
