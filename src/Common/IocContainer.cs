/*
 * Maps each requested type to an implementation type and builds instances by reflection, resolving
 * every constructor parameter recursively through the same map. Every type reached must be
 * registered, including concrete parameter types, which must be registered to themselves.
 * Registrations must not form a cycle, since each parameter triggers another resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClonerMetro.Common
{
     public class IocContainer
    {
        private readonly Dictionary<Type, Type> _dependencyMap = new Dictionary<Type, Type>();

        public T Resolve<T>()
        {
            return (T) Resolve(typeof (T));
        }

        public void Register<TFrom, TTo>()
        {
            // Dictionary.Add throws ArgumentException when TFrom is already registered.
            _dependencyMap.Add(typeof (TFrom), typeof (TTo));
        }

        private object Resolve(Type type)
        {
            var resolveTo = LookUpDependency(type);
            // Only the first public constructor is used, and a type with none makes First throw.
            // An unregistered type fails earlier with KeyNotFoundException from the map lookup.
            var constructor = resolveTo.GetConstructors().First();
            var constructorParameters = constructor.GetParameters();
            object constructorImplentation = null;
            if (!constructorParameters.Any())
            {
                constructorImplentation = Activator.CreateInstance(resolveTo);
            }
            else
            {
                var parameterImpls = ResolveParameters(constructorParameters);
                constructorImplentation = constructor.Invoke(parameterImpls.ToArray());
            }

            // When a method is found under the empty name, it is invoked with resolved arguments
            // and its return value is handed back in place of the instance. Otherwise the instance
            // itself is returned.
            var runMethod = resolveTo.GetMethod(string.Empty);
            if (runMethod == null)
            {
                return constructorImplentation;
            }
            var methodParameters = runMethod.GetParameters();
            return runMethod.Invoke(constructorImplentation, ResolveParameters(methodParameters).ToArray());
        }

        private Type LookUpDependency(Type type)
        {
            return _dependencyMap[type];
        }

        private IEnumerable<object> ResolveParameters(IEnumerable<System.Reflection.ParameterInfo> parameters)
        {
            return parameters.Select(p => Resolve(p.ParameterType)).ToList();
        }
    }
}
