/*
 * Holds a value with a flag saying whether it has been set, so callers can tell a real value from
 * the placeholder passed to the constructor. Reading Value while the flag is clear throws an error
 * that carries the name. Assigning sets the flag, and UnInitialize clears it again without
 * touching the stored value.
 */
using System;

namespace RALMEDEX.Utilities.DotNetProgrammingConstructs
{
    /// <summary>
    /// A named value that knows whether it has been set: reading it before then is an error that names it.
    /// </summary>
    [Serializable()]
    public class Property<T> : Exceptional
    {
        private readonly string _name;
        private T _value;
        private bool _isInitialized;

        public Property(string name, T value, bool isInitialized)
        {
            _name = name;
            _value = value;
            _isInitialized = isInitialized;
        }

        public T Value
        {
            get
            {
                if (!_isInitialized)
                {
                    throw new Exception("value of " + _name + " has not been set");
                }
                return _value;
            }
            set
            {
                _value = value;
                _isInitialized = true;
            }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
        }

        public bool IsValueInitialized
        {
            get { return _isInitialized; }
        }

        public void UnInitialize()
        {
            _isInitialized = false;
        }
    }
}
