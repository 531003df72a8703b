/*
 * Builds, once per contract, a class at run time that derives from ServiceStub and implements the
 * contract interface. Every interface method is emitted to pack its arguments into an object[] and
 * pass them with the method name and return type to Call. Call then runs the answer registered
 * under that name or returns a default. For caches the built type and gives each new instance its
 * own answer table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// A minimal service for a contract with many operations: a class made at run time that
    /// implements the contract, answering the operations a test names and giving the default
    /// value for all others.
    /// </summary>
    public class ServiceStub
    {
        /// <summary>
        /// There is one run-only dynamic module for the whole test run, and every stub type is
        /// defined in it.
        /// </summary>
        private static readonly ModuleBuilder Module = AssemblyBuilder
            .DefineDynamicAssembly(new AssemblyName("ServiceStubs"), AssemblyBuilderAccess.Run).DefineDynamicModule("ServiceStubs");

        /// <summary>
        /// Maps a contract to its built type. It is used only inside the lock in For, so concurrent
        /// callers build each contract once.
        /// </summary>
        private static readonly Dictionary<Type, Type> Types = new Dictionary<Type, Type>();

        private Dictionary<string, Func<object[], object>> _answers;

        public static object For<TContract>(Dictionary<string, Func<object[], object>> answers)
        {
            Type type;
            lock (Types)
            {
                if (!Types.TryGetValue(typeof(TContract), out type))
                {
                    Types[typeof(TContract)] = type = Build(typeof(TContract));
                }
            }
            // The built type has only the default constructor that the runtime adds, so the
            // answers are assigned after construction.
            var stub = (ServiceStub)Activator.CreateInstance(type);
            stub._answers = answers;
            return stub;
        }

        /// <summary>
        /// Emitted implementations call this. Answers are looked up by method name alone, so
        /// overloads that share a name share one answer.
        /// </summary>
        protected object Call(string operation, object[] args, Type returnType)
        {
            Func<object[], object> answer;
            if (_answers.TryGetValue(operation, out answer))
            {
                return answer(args);
            }
            // typeof(void) counts as a value type, hence the explicit check. Otherwise a value
            // type gets its zero value (for example 0 for int, false for bool), and a reference
            // type or void gets null.
            return returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
        }

        private static Type Build(Type contract)
        {
            // Types.Count is appended to keep type names unique in the shared module; it is safe
            // to read because Build only runs under the lock.
            TypeBuilder type = Module.DefineType("Stub" + contract.FullName.Replace('.', '_') + Types.Count, TypeAttributes.Public, typeof(ServiceStub), new[] { contract });
            MethodInfo call = typeof(ServiceStub).GetMethod("Call", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo typeOf = typeof(Type).GetMethod("GetTypeFromHandle");
            // GetMethods on an interface omits the members of interfaces it inherits, so those are
            // gathered explicitly.
            foreach (MethodInfo method in new[] { contract }.Concat(contract.GetInterfaces()).SelectMany(i => i.GetMethods()))
            {
                Type[] parameters = method.GetParameters().Select(p => p.ParameterType).ToArray();
                MethodBuilder implementation = type.DefineMethod(method.DeclaringType.Name + "." + method.Name,
                    MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    method.ReturnType, parameters);
                ILGenerator il = implementation.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldstr, method.Name);
                // These instructions create the object[] argument array with one slot per
                // parameter.
                il.Emit(OpCodes.Ldc_I4, parameters.Length);
                il.Emit(OpCodes.Newarr, typeof(object));
                for (int i = 0; i < parameters.Length; i++)
                {
                    il.Emit(OpCodes.Dup);
                    il.Emit(OpCodes.Ldc_I4, i);
                    // Argument 0 is the instance, so parameter i is loaded from argument i + 1.
                    il.Emit(OpCodes.Ldarg, i + 1);
                    if (parameters[i].IsValueType)
                    {
                        // Value types are boxed so they can be stored in the object array.
                        il.Emit(OpCodes.Box, parameters[i]);
                    }
                    il.Emit(OpCodes.Stelem_Ref);
                }
                // Ldtoken followed by GetTypeFromHandle gives Call the return type as a Type.
                il.Emit(OpCodes.Ldtoken, method.ReturnType);
                il.Emit(OpCodes.Call, typeOf);
                il.Emit(OpCodes.Call, call);
                if (method.ReturnType == typeof(void))
                {
                    // A void method discards Call's result so that the stack is empty at the
                    // return.
                    il.Emit(OpCodes.Pop);
                }
                else
                {
                    // Unbox_Any unboxes a value type, or casts a reference type to the declared
                    // return type.
                    il.Emit(OpCodes.Unbox_Any, method.ReturnType);
                }
                il.Emit(OpCodes.Ret);
                type.DefineMethodOverride(implementation, method);
            }
            // The type is created once per contract and then cached by For.
            return type.CreateType();
        }
    }
}
