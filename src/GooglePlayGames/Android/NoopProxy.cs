using UnityEngine;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Android {
    // This should never be referenced, but will allow the versioning script
    // to work properly without editing it.
    internal class NoopProxy : AndroidJavaProxy {
        private string mInterfaceClass;

        internal NoopProxy(string javaInterfaceClass)
            : base(javaInterfaceClass) {
            this.mInterfaceClass = javaInterfaceClass;
        }

        /// <summary>
        /// Every call is only logged and answered with null, so Java code calling through this
        /// proxy always gets null back.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args) {
            Logger.d("NoopProxy for " + this.mInterfaceClass + " got call to " + methodName);
            return null;
        }

        public override AndroidJavaObject Invoke(string methodName,
                AndroidJavaObject[] javaArgs) {
            Logger.d("NoopProxy for " + this.mInterfaceClass + " got call to " + methodName);
            return null;
        }
    }
}
