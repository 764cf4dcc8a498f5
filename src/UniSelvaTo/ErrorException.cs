using System;

namespace UniSelvaTo.ErrorException {
    public enum NetworkError {
        Response
    }

    /// <summary>
    /// An exception that carries which error of an enum it stands for.
    /// </summary>
    public class EnumException<T> : Exception where T : Enum {
        public readonly T type;

        public EnumException(T type, string message) : base(message) {
            this.type = type;
        }
    }
}
