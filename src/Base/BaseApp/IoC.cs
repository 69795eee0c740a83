using Unity;

namespace Base.BaseApp
{
    /// <summary>
    /// The application's container: types are built through their constructors from what is
    /// registered, and a concrete class that was never registered is built too.
    /// </summary>
    public static class IoC
    {
        private static readonly IUnityContainer _container = new UnityContainer();

        public static void RegisterType<TImpl, TInterface>() where TImpl : TInterface
        {
            _container.RegisterType<TInterface, TImpl>();
        }

        public static void RegisterType<T>()
        {
            _container.RegisterType<T>();
        }

        public static void RegisterType<T>(T instance)
        {
            _container.RegisterInstance(instance);
        }

        public static T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
