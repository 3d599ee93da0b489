/*
 * Id wraps a string identifier and converts implicitly to and from string. Every member catches
 * any failure and rethrows it in an exception naming the type and, where it can, the value
 * involved, keeping the original as the inner exception. Equals and GetHashCode both use ordinal
 * case-insensitive rules, so they agree, and a dictionary keyed by Id treats "ABC" and "abc" as
 * one key. Ordering through CompareTo uses a different rule: the default culture-sensitive,
 * case-aware string comparison.
 */
using System;
using System.Xml.Serialization;
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts.DAS
{
    [Serializable()]
    public class Id : exe, IComparable<Id>, IEquatable<Id>
    {
        /// <summary>
        /// Set once by the constructor, which accepts any string including null; a null value makes
        /// Equals and GetHashCode fail with a wrapped exception.
        /// </summary>
        private readonly string value;
        public Id(string value)
        {
            try
            {
                this.value = value;
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem constructing " + GetType().FullName, e);
            }
        }
        /// <summary>
        /// Converting a null Id fails inside ToString and comes back wrapped, with the message
        /// showing &lt;&lt;NULL&gt;&gt; for the value.
        /// </summary>
        public static implicit operator string(Id id)
        {
            try
            {
                return id.ToString();
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem implicitly converting " + typeof(Id).FullName
                                       + " (value: " + (id != null && id.value != null ? id.value : "<<NULL>>")
                                       + ") to string value", e);
            }
        }
        /// <summary>
        /// Always builds a new Id, so a null string gives an Id holding null rather than a null
        /// reference.
        /// </summary>
        public static implicit operator Id(string id)
        {
            try
            {
                return new Id(id);
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem implicitly converting string \""
                                       + (id != null ? id : "<<NULL>>") + "\" to "
                                       + typeof(Id).FullName, e);
            }
        }
        /// <summary>
        /// Compares ordinally ignoring case, so "Ch1" equals "CH1". A null argument or a null
        /// stored value raises inside the try and is rethrown wrapped.
        /// </summary>
        public bool Equals(Id that)
        {
            try
            {
                return value.Equals(that.value, StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem equality-checking " + GetType().FullName
                                       + " (value: " + (value != null ? value : "<<NULL>>")
                                       + ") to specified object (value: " + (that != null && that.value != null ? that.value : "<<NULL>>") + ")"
                                       , e);
            }
        }
        /// <summary>
        /// The null check sits inside the try, so even the ArgumentNullException reaches callers
        /// wrapped. Ordering compares the ToString values with the culture-sensitive string
        /// CompareTo, so two Ids that Equals treats as equal can still return a nonzero result when
        /// only their case differs.
        /// </summary>
        public int CompareTo(Id that)
        {
            try
            {
                if (that == null) throw new ArgumentNullException("cannot compare this object to null reference");
                return ToString().CompareTo(that.ToString());
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem comparing " + GetType().FullName + " to specified object", e);
            }
        }
        public override string ToString()
        {
            try
            {
                return value;
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem generating string representation for " + GetType().FullName, e);
            }
        }
        /// <summary>
        /// Uses the same ordinal case-insensitive comparer as Equals, so ids that differ only in
        /// case get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            try
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(value);
            }
            catch (System.Exception e)
            {
                throw new Exception("encountered problem generating hash code for this instance of " + GetType().FullName, e);
            }
        }
    }
}
