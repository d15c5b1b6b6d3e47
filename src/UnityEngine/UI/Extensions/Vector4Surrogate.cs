/*
 * Lets .NET formatter serialization store a Vector4 by writing its four floats under the names x,
 * y, z and w and reading them back by the same names.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions {
    public sealed class Vector4Surrogate : ISerializationSurrogate {
        public Vector4Surrogate() {

        }

        public void GetObjectData(System.Object obj, SerializationInfo info, StreamingContext context) {

            Vector4 v4 = (Vector4)obj;

            info.AddValue("x", v4.x);
            info.AddValue("y", v4.y);
            info.AddValue("w", v4.w);
            info.AddValue("z", v4.z);

        }

        public System.Object SetObjectData(System.Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {

            // obj is a boxed Vector4, so unboxing yields a copy. The fields are set on that copy,
            // and only the returned value carries them.
            Vector4 v4 = (Vector4)obj;

            v4.x = (float)info.GetValue("x", typeof(float));
            v4.y = (float)info.GetValue("y", typeof(float));
            v4.w = (float)info.GetValue("w", typeof(float));
            v4.z = (float)info.GetValue("z", typeof(float));

            obj = v4;
            return obj;
        }
    }
}
