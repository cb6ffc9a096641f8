// Replacement for the injection library: one binding, and how its object is had.
namespace Zenject
{
    public sealed class ConcreteBinder
    {
        private readonly DiContainer _container;
        private System.Type _concrete;
        private object[] _arguments = new object[0];
        private bool _fromHierarchy;
        private bool _single;
        private object _instance;

        internal ConcreteBinder(DiContainer container, System.Type concrete)
        {
            _container = container;
            _concrete = concrete;
        }

        public ConcreteBinder To<TConcrete>()
        {
            _concrete = typeof(TConcrete);
            return this;
        }

        /// <summary>
        /// The one component of the type among the scene's objects.
        /// </summary>
        public ConcreteBinder FromComponentInHierarchy()
        {
            _fromHierarchy = true;
            return this;
        }

        /// <summary>
        /// One object serves every contract of the binding.
        /// </summary>
        public ConcreteBinder AsSingle()
        {
            _single = true;
            return this;
        }

        /// <summary>
        /// Values handed to the constructor's parameters of their types.
        /// </summary>
        public ConcreteBinder WithArguments(params object[] arguments)
        {
            _arguments = arguments;
            return this;
        }

        internal object GetInstance()
        {
            if (_instance != null)
                return _instance;

            object instance = _fromHierarchy ? _container.FindInHierarchy(_concrete) : _container.Create(_concrete, _arguments);

            if (_single)
                _instance = instance;

            return instance;
        }
    }
}
