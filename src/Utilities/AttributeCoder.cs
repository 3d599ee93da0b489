/*
 * Maps each member of an enum to a value read from an attribute on that member, and searches the
 * members for the one whose attribute gives a wanted value. The decode delegate turns an attribute
 * into its value and is used in both directions. The comparer decides what counts as a match when
 * encoding. Every failure in either direction comes out as the nested Exceptional.Exception, with
 * the cause kept as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RALMEDEX.Utilities
{
    /// <summary>
    /// Converts between the members of an enum and the values that an attribute on each member carries.
    /// </summary>
    public class AttributeCoder<EnumType, AttributeType, ValueType> : Exceptional
        where EnumType : struct, Enum
        where AttributeType : Attribute
    {
        private readonly Func<AttributeType, ValueType> _decode;
        private readonly IEqualityComparer<ValueType> _comparer;

        /// <param name="comparer">null means the default equality of ValueType</param>
        public AttributeCoder(Func<AttributeType, ValueType> decode, IEqualityComparer<ValueType> comparer)
        {
            _decode = decode;
            _comparer = comparer ?? EqualityComparer<ValueType>.Default;
        }

        public ValueType DecodeAttributeValue(EnumType target)
        {
            try
            {
                // A value that is not a single named member, such as a cast number, has no field
                // of that name. GetField then returns null, and the member is reported as lacking
                // the attribute.
                FieldInfo field = typeof(EnumType).GetField(target.ToString());
                AttributeType attribute = null == field ? null : field.GetCustomAttribute<AttributeType>();
                if (null == attribute)
                {
                    throw new Exception("member has no " + typeof(AttributeType).FullName);
                }
                return _decode(attribute);
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem decoding value of " + typeof(EnumType).FullName + " " + target, e);
            }
        }

        public EnumType EncodeAttributeValue(ValueType value)
        {
            try
            {
                // Each public static field is one enum member. The first field whose decoded value
                // matches is returned, so when members share a value only one of them can come
                // back.
                foreach (FieldInfo field in typeof(EnumType).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    AttributeType attribute = field.GetCustomAttribute<AttributeType>();
                    if (null != attribute && _comparer.Equals(_decode(attribute), value))
                    {
                        return (EnumType)field.GetValue(null);
                    }
                }
                throw new Exception("no member has this value");
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem encoding " + typeof(EnumType).FullName + " from value " + value, e);
            }
        }
    }
}
