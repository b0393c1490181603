using System;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace Tizen.TV.Service.SAFSdk
{
    public class UtilityPlugIn: IUtilityPlugInBase
    {
        public object instance = null;
        public Type type = null;

        public void Init()
        {

        }

        /// <summary>
        /// Call method with reflection
        /// </summary>
        /// <param name="APIName">The name of the method to be called</param>
        /// <param name="param">Parameters for method execution</param>
        /// <returns>result for execution of named method</returns>
        public object CallAPI(string APIName, object[] param)
        {
            SAFLogger.Log("APIName = " + APIName);
            SAFLogger.Log("instance = " + instance);
            SAFLogger.Log("type = " + type);

            // The reflection lookup and the call are in one try block, so a missing method, wrong
            // arguments, or an exception thrown by the target all end in a null return.
            try
            {
                //find method in type
                MethodInfo informationFunc = type.GetMethod(APIName);

                //invoke method
                return informationFunc.Invoke(instance, param);
            }
            catch (Exception e)
            {
                //exception handling
                SAFLogger.E("call API error :" + e.Message);
            }
            // Null is also what a void method or a method returning null gives, so callers cannot
            // tell success from failure by the result alone.
            return null;
        }
    }
}
