using System;
using System.Linq.Expressions;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// A MonoBehaviour with a cached Transform, and Invoke and CancelInvoke that take the method to
    /// call as a lambda.
    /// </summary>
    public class MonoBehaviourBase : MonoBehaviour
    {
        private Transform _transform;

        public Transform Transform
        {
            get
            {
                if (_transform == null)
                    _transform = transform;
                return _transform;
            }
        }

        /// <summary>
        /// Both go by the name of the method that the lambda calls, so CancelInvoke handed a new
        /// lambda still cancels what Invoke scheduled.
        /// </summary>
        protected void Invoke(Expression<Action> method, float time)
        {
            Invoke(GetMethodName(method), time);
        }

        protected void CancelInvoke(Expression<Action> method)
        {
            CancelInvoke(GetMethodName(method));
        }

        private static string GetMethodName(Expression<Action> method)
        {
            return ((MethodCallExpression)method.Body).Method.Name;
        }
    }
}
