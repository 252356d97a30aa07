// Stands in for the Microsoft RDP ActiveX control's COM object, the one that AxHost.GetOcx()
// returns: it keeps the non-scriptable settings (passwords, security) and takes the key events
// sent through SendKeyStates. A container may name its own view of the control's
// non-scriptable interface (an interface derived from IMsTscNonScriptable, as COM allows any IID
// the object answers); the object answers such a view by member name, as the real one answers
// QueryInterface.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using MSTSCLib;

namespace AxMSTSCLib
{
	/// <summary>The control's COM object as GetOcx() returns it</summary>
	public class RdpClientOcx : IMsRdpClientNonScriptable5
	{
		private static readonly Dictionary<string, Type> views = new Dictionary<string, Type>();

		private static ModuleBuilder module;

		private readonly RdpClientControl control;

		protected RdpClientOcx(RdpClientControl owner)
		{
			control = owner;
		}

		public string ClearTextPassword { get; set; }

		public bool NegotiateSecurityLayer { get; set; }

		public string ConnectionBarText { get; set; }

		public bool EnableCredSspSupport { get; set; }

		public bool AllowPromptingForCredentials { get; set; }

		/// <summary>Sends key events: for each, whether it is a key up (non-zero) and its scan code</summary>
		public unsafe void SendKeyStates(int count, IntPtr keyUpStates, IntPtr scanCodes)
		{
			int* up = (int*)keyUpStates;
			int* codes = (int*)scanCodes;
			for (int i = 0; i < count; i++)
			{
				control.AddSentKey(codes[i], up[i] != 0);
			}
		}

		/// <summary>
		/// Makes the object for a control in the given container: it also answers the container's
		/// nested interfaces that derive from IMsTscNonScriptable.
		/// </summary>
		internal static RdpClientOcx Create(RdpClientControl owner, Type container)
		{
			List<Type> extra = new List<Type>();
			for (Type t = container; t != null; t = t.BaseType)
			{
				foreach (Type nested in t.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (nested.IsInterface && typeof(IMsTscNonScriptable).IsAssignableFrom(nested) && !nested.IsAssignableFrom(typeof(RdpClientOcx)))
					{
						extra.Add(nested);
					}
				}
			}
			if (extra.Count == 0)
			{
				return new RdpClientOcx(owner);
			}
			return (RdpClientOcx)Activator.CreateInstance(GetView(extra), owner);
		}

		private static Type GetView(List<Type> interfaces)
		{
			string key = string.Join(";", interfaces.ConvertAll(t => t.AssemblyQualifiedName).ToArray());
			lock (views)
			{
				Type view;
				if (!views.TryGetValue(key, out view))
				{
					view = BuildView(interfaces, "RdpClientOcxView" + views.Count);
					views.Add(key, view);
				}
				return view;
			}
		}

		/// <summary>Builds a subclass that implements the interfaces by calling this class's members of the same name</summary>
		private static Type BuildView(List<Type> interfaces, string name)
		{
			if (module == null)
			{
				module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("MSTSCLib.Views"), AssemblyBuilderAccess.Run).DefineDynamicModule("MSTSCLib.Views");
			}
			TypeBuilder type = module.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed, typeof(RdpClientOcx));
			ConstructorBuilder ctor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new Type[] { typeof(RdpClientControl) });
			ILGenerator il = ctor.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Call, typeof(RdpClientOcx).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(RdpClientControl) }, null));
			il.Emit(OpCodes.Ret);

			List<Type> all = new List<Type>();
			foreach (Type declared in interfaces)
			{
				foreach (Type t in new List<Type>(declared.GetInterfaces()) { declared })
				{
					if (!all.Contains(t) && !t.IsAssignableFrom(typeof(RdpClientOcx)))
					{
						all.Add(t);
					}
				}
			}
			foreach (Type face in all)
			{
				type.AddInterfaceImplementation(face);
				foreach (MethodInfo method in face.GetMethods())
				{
					Type[] parameters = Array.ConvertAll(method.GetParameters(), p => p.ParameterType);
					MethodBuilder body = type.DefineMethod(face.Name + "." + method.Name, MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot, method.ReturnType, parameters);
					il = body.GetILGenerator();
					MethodInfo target = FindTarget(method, parameters);
					if (target == null)
					{
						// What the object does not hold answers as COM's "not implemented" would.
						il.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(Type.EmptyTypes));
						il.Emit(OpCodes.Throw);
					}
					else
					{
						il.Emit(OpCodes.Ldarg_0);
						for (int i = 1; i <= parameters.Length; i++)
						{
							il.Emit(OpCodes.Ldarg, i);
						}
						il.Emit(OpCodes.Call, target);
						il.Emit(OpCodes.Ret);
					}
					type.DefineMethodOverride(body, method);
				}
			}
			return type.CreateType();
		}

		/// <summary>This class's public member with the method's name and parameters (a pointer taken as an IntPtr)</summary>
		private static MethodInfo FindTarget(MethodInfo method, Type[] parameters)
		{
			foreach (MethodInfo candidate in typeof(RdpClientOcx).GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] own = candidate.GetParameters();
				if (candidate.Name != method.Name || candidate.ReturnType != method.ReturnType || own.Length != parameters.Length)
				{
					continue;
				}
				bool same = true;
				for (int i = 0; i < own.Length; i++)
				{
					same &= own[i].ParameterType == parameters[i] || (parameters[i].IsPointer && own[i].ParameterType == typeof(IntPtr));
				}
				if (same)
				{
					return candidate;
				}
			}
			return null;
		}
	}
}
