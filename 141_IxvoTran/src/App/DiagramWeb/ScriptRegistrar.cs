/*
 * Finds, once per AppDomain, a type named by a resource string in the loaded assemblies, and
 * caches two static methods from it by exact parameter signature. Both public helpers call
 * InitMethods first. They then invoke the cached method if it was found, and otherwise fall back
 * to the page's ClientScriptManager.
 */
using System;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using IxvoTran.Diagramming.WebForms;

namespace App.DiagramWeb
{
    class ScriptRegistrar
    {
        static private MethodInfo mRegisteredType;
        static private MethodInfo mControlResource;

        static private readonly object init_sync_object = new object();
        static private bool init_done = false;

        static void InitMethods()
        {
            if (!init_done)
            {
                lock (init_sync_object)
                {
                    // Rechecked under the lock so only one thread scans the assemblies. init_done
                    // is set even when nothing was found, so a failed lookup is never retried.
                    if (!init_done)
                    {
                        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            Type t = asm.GetType(ResourceStrings.GetString(25824), false);
                            // The loop does not stop at the first match, so the last assembly
                            // holding the type supplies both methods.
                            if (t != null)
                            {
                                mRegisteredType = t.GetMethod(ResourceStrings.GetString(25879), new Type[] { typeof(Page), typeof(Type), typeof(String) });
                                mControlResource = t.GetMethod(ResourceStrings.GetString(25936), new Type[] { typeof(Control), typeof(Type), typeof(String), typeof(String), typeof(Boolean) });
                            }
                        }

                        init_done = true;
                    }
                }
            }
        }


        static public void RegisterClientScriptResource(WebControl c, Type t, String resource)
        {
            InitMethods();

            if (mRegisteredType != null)
            {
                // This path registers the resource under DiagramView's type rather than t.
                object result = mRegisteredType.Invoke(null, new object[] { c.Page, typeof(DiagramView), resource });
            }
            else
                c.Page.ClientScript.RegisterClientScriptResource(t, resource);
        }


        static public void RegisterStartupScript(WebControl c, string key, string script)
        {
            InitMethods();

            if (mControlResource != null)
            {
                // The final true matches the fallback's addScriptTags argument.
                object result = mControlResource.Invoke(null, new object[] { c, c.GetType(), key, script, true });
            }
            else
                c.Page.ClientScript.RegisterStartupScript(c.GetType(), key, script, true);
        }
    }
}
