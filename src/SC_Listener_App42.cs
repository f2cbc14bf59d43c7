using System;
using com.shephertz.app42.paas.sdk.csharp;

namespace AssemblyCSharp
{
    /// <summary>
    /// The App42 user service's answers as static events. Create and delete answer through an instance:
    /// success raises onCreatedUserApp42, failure OnExceptionFromApp42. GetUserCallBack answers getUser:
    /// onGetUser gets the User on success and the exception on failure.
    /// </summary>
    public class SC_Listener_App42 : App42CallBack
    {
        public delegate void UserHandler(object response);
        public delegate void ExceptionHandler(Exception error);

        public static event UserHandler onCreatedUserApp42;
        public static event ExceptionHandler OnExceptionFromApp42;
        public static event UserHandler onGetUser;

        public void OnSuccess(object response)
        {
            if (onCreatedUserApp42 != null)
                onCreatedUserApp42(response);
        }

        public void OnException(Exception e)
        {
            if (OnExceptionFromApp42 != null)
                OnExceptionFromApp42(e);
        }

        public class GetUserCallBack : App42CallBack
        {
            public void OnSuccess(object response)
            {
                if (onGetUser != null)
                    onGetUser(response);
            }

            public void OnException(Exception e)
            {
                if (onGetUser != null)
                    onGetUser(e);
            }
        }
    }
}
