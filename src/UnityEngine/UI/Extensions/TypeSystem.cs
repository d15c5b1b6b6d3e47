/*
 * Reflection helpers for finding the element type of a sequence type. GetElementType asks
 * FindIEnumerable for the IEnumerable<T> the type implements and returns T, or returns the type
 * itself when none is found. The search checks arrays first, then the type's own generic
 * arguments, then its interfaces recursively, and finally its base classes.
 */
using System;
using System.Collections.Generic;
namespace UnityEngine.UI.Extensions {
    internal static class TypeSystem {
        internal static Type GetElementType( Type seqType ) {
            System.Type ienum = FindIEnumerable( seqType );
            if (ienum == null) {
                return seqType;
            }

            return ienum.GetGenericArguments()[0];
        }

        static Type FindIEnumerable( Type seqType ) {
            // string is excluded, so it is treated as one value rather than a sequence of char.
            if (seqType == null || seqType == typeof( string )) {
                return null;
            }

            if (seqType.IsArray) {
                return typeof( IEnumerable<> ).MakeGenericType( seqType.GetElementType() );
            }

            if (seqType.IsGenericType) {
                // Each generic argument is tried as T. List<int> matches IEnumerable<int> here,
                // but for Dictionary<K,V> neither argument fits, and the interface search below
                // finds IEnumerable<KeyValuePair<K,V>>.
                foreach ( Type arg in seqType.GetGenericArguments() ) {
                    Type ienum = typeof( IEnumerable<> ).MakeGenericType( arg );
                    if (ienum.IsAssignableFrom( seqType )) {
                        return ienum;
                    }
                }
            }

            Type[] ifaces = seqType.GetInterfaces();
            if (ifaces != null && ifaces.Length > 0) {
                foreach ( Type iface in ifaces ) {
                    Type ienum = FindIEnumerable( iface );
                    if (ienum != null) {
                        return ienum;
                    }
                }
            }

            // The walk stops before object, which implements no IEnumerable.
            if (seqType.BaseType != null && seqType.BaseType != typeof( object )) {
                return FindIEnumerable( seqType.BaseType );
            }

            return null;
        }

        /// <summary>
        /// Check if this type (not object) implements the IEnumerable interface
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsEnumerableType( Type type ) {
            // The lookup is by simple name, which matches the non-generic IEnumerable, so string
            // also counts.
            return (type.GetInterface( "IEnumerable" ) != null);
        }

        /// <summary>
        /// Check if this type (not object) implements the ICollection interface
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsCollectionType( Type type ) {
            return (type.GetInterface( "ICollection" ) != null);
        }
    }
}
