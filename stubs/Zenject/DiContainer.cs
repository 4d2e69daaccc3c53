// Stand-in for Zenject's DiContainer: a small working dependency injection container. Bindings map
// a contract type to a concrete type or an instance; Resolve builds the concrete type through its
// public constructor with the most parameters, filling each parameter with an unused WithArguments
// value of that type or else by resolving the parameter's type. AsSingle keeps one instance per
// concrete type; without it each Resolve builds a new one. NonLazy bindings are built by
// ResolveRoots, which ScriptableObjectInstaller.InstallInto calls once its bindings are installed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class DiContainer
    {
        private readonly Dictionary<Type, Binder> _bindings = new Dictionary<Type, Binder>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public DiContainer()
        {
            BindInstance(this);
        }

        /// <summary>
        /// A later binding of the same contract replaces the earlier one.
        /// </summary>
        public Binder Bind<TContract>()
        {
            var binder = new Binder(this, typeof(TContract));
            _bindings[typeof(TContract)] = binder;
            return binder;
        }

        public Binder BindInstance<TContract>(TContract p_instance)
        {
            Binder binder = Bind<TContract>();
            binder.Instance = p_instance;
            return binder;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type p_contract)
        {
            return TryResolve(p_contract) ?? throw new InvalidOperationException($"Zenject: nothing is bound to {p_contract.FullName}");
        }

        private object TryResolve(Type p_contract)
        {
            return _bindings.TryGetValue(p_contract, out Binder binder) ? binder.GetInstance() : null;
        }

        /// <summary>
        /// Builds the instances of the NonLazy bindings (singles are built only once).
        /// </summary>
        public void ResolveRoots()
        {
            foreach (Binder binder in _bindings.Values.Where(x => x.IsNonLazy).ToArray()) binder.GetInstance();
        }

        internal object GetSingle(Type p_concrete, List<object> p_arguments)
        {
            if (!_singletons.TryGetValue(p_concrete, out object instance))
            {
                instance = Instantiate(p_concrete, p_arguments);
                _singletons[p_concrete] = instance;
            }
            return instance;
        }

        internal object Instantiate(Type p_concrete, List<object> p_arguments)
        {
            ConstructorInfo constructor = p_concrete.GetConstructors().OrderByDescending(x => x.GetParameters().Length).First();
            var unused = new List<object>(p_arguments);
            object[] values = constructor.GetParameters().Select(parameter =>
            {
                int index = unused.FindIndex(x => parameter.ParameterType.IsInstanceOfType(x));
                if (index < 0)
                    return Resolve(parameter.ParameterType);
                object value = unused[index];
                unused.RemoveAt(index);
                return value;
            }).ToArray();
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
        }
    }
}
