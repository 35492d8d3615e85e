using System;
using System.Reflection;

namespace Garlalor.Utils
{
    public class Singleton<T> : IDisposable where T : Singleton<T>
    {
        #region Fields

        // Needs to be volatile:  When the backing field is checked by more than one thread, we don't want those threads to separately buffer the value of the variable.
        // Without the volatile modifier, the compiler might assume that the Singleton instance is a frequently accessed variable, and treat it as a variable that can 
        // be stayed buffered in a CPU register without ever being refreshed from memory. Although this is perfectly safe in single-threaded applications, on multithreaded
        // systems, this could result in two threads never seeing the changes that each has to the Instance variable. Declaring the singleton instance to be volatile ensures
        // that all threads will resolve the location of the Instance variable to the same memory location, and that access to it will be serialized according to the rules
        // specified in the ECMA CLI specification. This ensures that static constructor initialization is serialized correctly when multiple threads are trying to access
        // the instance property.
        private static volatile T _instance;
         
        // This lock is used to prevent a thread from racing into the double-checked locking critical section. It is implemented as an object instead of an enumeration
        // value to ensure that locking the object does not prevent other code from using the enumeration value.
        private static object _lock = new object();

        #endregion

        #region Properties

        public static T Instance
        {
            get
            {
                // Only one thread at a time can enter this section of the code. The first thread to enter creates a new object, sets the static variable to that object, 
                // and then releases the lock. When the lock is released, the next thread will enter this section and, because the variable has already been initialized, will not 
                // create a new object. This guarantees that only one thread will create an instance of the type. A race condition cannot occur because in the case where there are 
                // two threads, the second thread will not execute the contents of the if (_instance == null) statement unless the first thread has already set the static variable to non-null.
                if (null == _instance)
                {
                    lock (_lock)
                    {
                        // Note that in addition to using the lock, this saves us from creating new instances that are immediately discarded.
                        if (null == _instance)
                        {
                            // Get private constructor.
                            var ctor = typeof(T).GetConstructor(
                                BindingFlags.Instance |    // Need instance constructor
                                BindingFlags.NonPublic,    // Need non-public constructor
                                null,                      // Use default binder
                                Type.EmptyTypes,           // Constructor of zero parameters.
                                null);                     // No parameter modifiers.

                            // If private/protected constructor was not found, throw exception.
                            if ((null == ctor) || ctor.IsAssembly)
                            {
                                throw new Exception(String.Format
                                    (
                                        "A private or protected constructor is missing for '{0}'.",
                                        typeof(T).Name
                                    )
                                );
                            }

                            // Note: new Singleton() instance has no fields set unlike Singleton.Instance.
                            // Also 'ctor' can be cached for repeating use.
                            _instance = (T)ctor.Invoke(null);
                        }
                    }
                }

                // The first thread to enter the lock will create an instance of the class. 
                return _instance;
            }
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            // Override to implement dispose logic.
            OnDispose();

            // Clean-up static instance.
            // Garbage Collector can collect this instance now.
            _instance = null;
        }

        // Override to implement dispose logic.
        protected virtual void OnDispose()
        {
        }

        #endregion
    }
}
