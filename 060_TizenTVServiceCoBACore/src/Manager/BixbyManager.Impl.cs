/*
 * Connects this manager to a Bixby SDK that is loaded at run time and reached only through
 * reflection. LoadBixby loads the assembly, creates its Bixby object, caches three of its methods
 * by name and reads the object's request-handler map. SetBixbyAction puts a delegate to the static
 * BixbyActionHandler into that map under an action id, and UnsetBixbyAction clears that entry.
 * When a request arrives, BixbyActionHandler reads the action id and item from the request's
 * bundle, finds the handler registered for that pair in the singleton's dictionary, runs it, and
 * copies its response back onto the request. The Complete and Dispose wrappers forward to the
 * cached SDK methods, so they reach the SDK only after LoadBixby has filled the cache.
 */
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public partial class BixbyManager
    {
        /// <summary>
        /// This method handles the request about "ActionExecutionRequestedEventHandler".
        /// </summary>
        /// <param name="sender">Device which sends the request</param>
        /// <param name="e">Request information</param>
        public static void BixbyActionHandler(object sender, object e)
        {
            try
            {
                using (var _ = new CheckTime("BixbyActionHandler", "BixbyActionHandler", CodeLine.Path(), CodeLine.Line()))
                {
                    // get Parameters
                    var Parameters = e.GetType().GetProperty("Parameters");

                    // The request type is never referenced directly, so every member is read by
                    // reflection; a missing Parameters property or a null bundle ends in the catch
                    // below, and no response is written.
                    var BundleParam = Parameters.GetValue(e, null) as Bundle;

                    if (BundleParam == null)
                    {
                        throw new Exception("Parameters is null");
                    }

                    // get ActionHandlerKey
                    var ActionHandlerKey = e.GetType().GetProperty("ActionHandlerKey");

                    // Convert.ToInt32 accepts the boxed key whatever its numeric type; the value
                    // is passed on to the handler in the event args.
                    int ActionHandlerKeyValue = Convert.ToInt32(ActionHandlerKey.GetValue(e, null));

                    // get ActionId
                    string ActionId = BundleParam.GetItem<string>("actionId");

                    // get Item
                    string Item = BundleParam.GetItem<string>("item");

                    // A new key object is built for each request, and the dictionary still finds
                    // the registered handler because ActionKeyEqualityComparer compares the two
                    // strings, not references.
                    var actionKey = new ActionKey(ActionId, Item);

                    FSLogger.Error("actionId:" + actionKey.ActionId + ", item:" + actionKey.Item + ", action:" + BundleParam.GetItem<string>("action"));

                    // If no handler is registered for this pair, nothing runs and the request's
                    // Response is left unset.
                    var handler = Singleton<BixbyManager>.GetInstance().BixbyHandler(actionKey);
                    if(handler != null)
                    {
                        var bixbyEvent = new BixbyActionRequestEventArgs();

                        bixbyEvent.ActionHandlerKey = ActionHandlerKeyValue;
                        bixbyEvent.Parameters = BundleParam;

                        // The caller app id is stored before the handler runs, so it is already in
                        // place during OnBixbyAction.
                        Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, "org.tizen.voice-client");
                        handler?.OnBixbyAction(bixbyEvent);

                        // This method returns void, so writing the handler's Response back onto
                        // the request object is how the result leaves it.
                        var Response = e.GetType().GetProperty("Response");
                        Response.SetValue(e, bixbyEvent.Response);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, from a missing property to an exception thrown inside the
                // handler, is logged and swallowed here, so nothing propagates back to the event
                // source.
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Binds the static BixbyActionHandler to actionId in the SDK's handler map, so requests
        /// for that id reach this class.
        /// </summary>
        private void SetBixbyAction(string actionId)
        {
            FSLogger.Debug("");
            // Register ExecutionRequestHandler
            var publicMethod = GetMethod(typeof(BixbyManager), "BixbyActionHandler");

            if (ExecutionRequestHandlerMap != null)
            {
                // The map's type is known only at run time, so it is written through its indexer
                // property, "Item", as map[actionId] = delegate.
                var item = ExecutionRequestHandlerMap.GetType().GetProperty("Item");
                // CreateDelegate builds a delegate of the indexer's own value type from the static
                // method; this works only while BixbyActionHandler's (object, object) signature
                // fits that type.
                var del = Delegate.CreateDelegate(item.PropertyType, publicMethod);
                item.SetValue(ExecutionRequestHandlerMap, del, new object[] { actionId });
            }
            else
            {
                FSLogger.Debug("ExecutionRequestHandlerMap is null");
            }
        }

        private void UnsetBixbyAction(string actionId)
        {
            FSLogger.Debug("");
            if(ExecutionRequestHandlerMap != null)
            {
                // Clears the entry by writing null through the same indexer that SetBixbyAction
                // uses.
                var item = ExecutionRequestHandlerMap.GetType().GetProperty("Item");

                // set null
                item.SetValue(ExecutionRequestHandlerMap, null, new object[] { actionId });
            }
            else
            {
                FSLogger.Debug("ExecutionRequestHandlerMap is null");
            }
        }

        /// <summary>
        /// Forwards the key and state to the cached SDK method as boxed arguments; a missing cache
        /// entry or an SDK exception is logged, not thrown.
        /// </summary>
        private void CompleteApplicationStateRequestHandler(int appStateHandlerKey, string appState)
        {
            try
            {
                FSLogger.Debug("CompleteApplicationStateRequestHandler : "+appStateHandlerKey + ", " + appState);

                object[] param = { appStateHandlerKey, appState };
                methods[BixbyMethods.CompleteApplicationStateRequestHandler].Invoke(bixbyObj, param);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Public counterpart that passes an action handler key and a response string to the SDK;
        /// failures are only logged.
        /// </summary>
        public void CompleteExecutionRequestHandler(int actionHandlerkey, string response)
        {
            try
            {
                FSLogger.Error("CompleteExecutionRequestHandler : "+actionHandlerkey + ", " + response);

                object[] param = { actionHandlerkey, response };
                methods[BixbyMethods.CompleteExecutionRequestHandler].Invoke(bixbyObj, param);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
        
        /// <summary>
        /// Called from the finalizer; if the SDK never loaded, the lookup in methods fails and is
        /// only logged.
        /// </summary>
        private void Dispose()
        {
            try
            {
                FSLogger.Debug("Dispose");
                methods[BixbyMethods.Dispose].Invoke(bixbyObj, null);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Returns the handler for actionKey, or null, reading under the same lock that
        /// RegisterHandler and UnregisterHandler take.
        /// </summary>
        private IBixbyHandler BixbyHandler(ActionKey actionKey)
        {
            IBixbyHandler handler = null;

            lock (bixbyHandler)
            {
                if (bixbyHandler.ContainsKey(actionKey) == true)
                {
                    handler = bixbyHandler[actionKey];
                }
            }

            return handler;
        }

        /// <summary>
        /// Looks among the type's public methods for exactly one with this name; no match and
        /// several overloads both throw.
        /// </summary>
        private MethodInfo GetMethod(Type type, string methodName)
        {
            FSLogger.Debug("GetMethod " + methodName + " in " + type.Name);

            var findMethods = (from method in type.GetMethods() where method.Name == methodName select method);
            if (findMethods.Count() == 1)
            {
                return findMethods.Single();
            }
            throw new Exception(string.Format("Method not found!! Type={0} MethodName={1}", type, methodName));
        }
        
        private bool LoadBixby()
        {
            try
            {
                var path = DB.PATH_ROOT + "bin/Tizen.Bixby.dll";
                FSLogger.Debug("load : " + path);

                var sdk = Assembly.LoadFile(path);
                if (sdk != null)
                {
                    // Only an exported type named exactly "Bixby" is used; if none exists,
                    // CreateInstance receives null and throws into the catch below.
                    var classBixby = sdk.ExportedTypes.FirstOrDefault(type => type.Name == "Bixby");
                    // Passing true lets a non-public parameterless constructor be used.
                    bixbyObj = Activator.CreateInstance(classBixby, true);
                }

                // check bixby methods
                if (bixbyObj != null)
                {
                    var methodList = bixbyObj.GetType().GetMethods();

                    // Each wanted method is cached by name; an overloaded name would reach
                    // Dictionary.Add twice and throw.
                    foreach (var method in methodList)
                    {
                        FSLogger.Debug("Method : " + method.Name);
                        switch (method.Name)
                        {
                            case "CompleteApplicationStateRequestHandler":
                                methods.Add(BixbyMethods.CompleteApplicationStateRequestHandler, method);
                                break;

                            case "CompleteExecutionRequestHandler":
                                methods.Add(BixbyMethods.CompleteExecutionRequestHandler, method);
                                break;

                            case "Dispose":
                                methods.Add(BixbyMethods.Dispose, method);
                                break;
                        }
                    }

                    // Loading counts as failed unless all three names were found.
                    if (methods.Count != 3)
                    {
                        throw new Exception("BixbyMethod is missing");
                    }

                    // check bixby properties
                    var propertiyList = bixbyObj.GetType().GetProperties();

                    foreach (var propertiy in propertiyList)
                    {
                        FSLogger.Debug("Property : " + propertiy.Name);
                        switch (propertiy.Name)
                        {
                            case "Instance":
                                Instance = propertiy;
                                break;

                            case "ActionExecutionRequestedEventHandler":
                                ActionExecutionRequestedEventHandler = propertiy;
                                // The map object is read once and kept, so later SetBixbyAction
                                // and UnsetBixbyAction calls work on this same instance.
                                ExecutionRequestHandlerMap = ActionExecutionRequestedEventHandler.GetValue(bixbyObj, null);
                                break;
                        }
                    }

                    // Both properties and the map value must be present before the SDK counts as
                    // usable.
                    if (Instance == null || ActionExecutionRequestedEventHandler == null || ExecutionRequestHandlerMap == null)
                    {
                        throw new Exception("BixbyProperty is missing");
                    }
                };

            }
            catch(Exception e)
            {
                // On any failure bixbyObj is reset to null, while values already stored in methods
                // or the property fields stay as they are.
                FSLogger.Error(e);
                bixbyObj = null;
            }

            return false;
        }
    }
}
