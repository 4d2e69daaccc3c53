// Stand-in for Zenject's fluent binding syntax (Bind<T>().To<C>().AsSingle().WithArguments(...)
// .NonLazy()): one binding of a contract type, filled in by these calls.
using System.Collections.Generic;

namespace Zenject
{
    public class Binder
    {
        private readonly DiContainer _container;
        private readonly List<object> _arguments = new List<object>();
        private System.Type _concrete;
        private bool _isSingle;

        internal Binder(DiContainer p_container, System.Type p_contract)
        {
            _container = p_container;
            _concrete = p_contract;
        }

        internal object Instance { get; set; }

        internal bool IsNonLazy { get; private set; }

        /// <summary>
        /// Zenject constrains TConcrete to derive from the contract; this stub takes any type, so a
        /// mismatch is not caught here.
        /// </summary>
        public Binder To<TConcrete>()
        {
            _concrete = typeof(TConcrete);
            return this;
        }

        public Binder AsSingle()
        {
            _isSingle = true;
            return this;
        }

        public Binder WithArguments(params object[] p_arguments)
        {
            _arguments.AddRange(p_arguments);
            return this;
        }

        public void NonLazy() => IsNonLazy = true;

        internal object GetInstance()
        {
            if (Instance != null)
                return Instance;
            return _isSingle ? _container.GetSingle(_concrete, _arguments) : _container.Instantiate(_concrete, _arguments);
        }
    }
}
