/*
 * Keeps one resolver per HTTP session in a static table keyed by session Id, and one shared
 * resolver for calls made without a session. A resolver passes item class registrations on to
 * Diagram and keeps JSON templates per client class id in AutoClasses. Callers set the written
 * flag after sending AutoClasses, so the templates go out only once per resolver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace IxvoTran.Diagramming.Mvc
{
    public class ItemTypeResolver
    {
        private static Hashtable resolvers = new Hashtable();
        /// <summary>
        /// The constructor replaces this each time it runs with a null session.
        /// </summary>
        private static ItemTypeResolver SingletonResolver;

        private string resolverId;
        private Dictionary<string, string> autoClasses;
        private readonly object autoClassesLock = new object();

        /// <summary>
        /// GetResolver resets this to false each time it returns the shared, session-less resolver,
        /// so that resolver sends its templates again on every call.
        /// </summary>
        internal bool written = false;

        public ItemTypeResolver(ISession session)
        {
            // The constructor stores the new instance itself, so GetResolver only has to create
            // it.
            if (session == null)
            {
                SingletonResolver = this;
            }
            else
            {
                resolverId = session.Id;
                resolvers.Add(resolverId, this);
            }
        }

        /// <summary>
        /// After this, GetResolver for the same Id builds a new resolver with an empty AutoClasses.
        /// </summary>
        public static void Unregister(ISession session)
        {
            string resolverId = session.Id;
            lock (resolvers.SyncRoot)
            {
                if (resolvers.Contains(resolverId))
                {
                    resolvers.Remove(resolverId);
                }
            }
        }

        public void RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion)
        {
            // Classes that are already registered are skipped, so repeated registrations, such as
            // ControlNode in every ItemListView constructor, add nothing.
            if (!Diagram.IsClientClassRegistered(itemClass))
            {
                Diagram.RegisterItemClass(itemClass, classId, classVersion, clientClassId);
            }
        }

        public void RegisterItemType(Type itemClass, string classId, string clientClassId, int classVersion, string jsonTemplate)
        {
            RegisterItemType(itemClass, classId, clientClassId,classVersion);
            lock (autoClassesLock)
            {
                // The first template registered for a client class id is kept, and later ones with
                // the same id are ignored.
                if (!this.AutoClasses.ContainsKey(clientClassId))
                {
                    this.AutoClasses.Add(clientClassId, jsonTemplate);
                }
            }
        }

        public Dictionary<string, string> AutoClasses 
        {
            get
            {
                if (this.autoClasses == null)
                {
                    this.autoClasses = new Dictionary<string, string>();
                }
                return this.autoClasses;
            }
        }

        public static ItemTypeResolver GetResolver(ISession session)
        {
            if (session == null)
            {
                if (SingletonResolver != null)
                {
                    SingletonResolver.written = false;
                    return SingletonResolver;
                }
                return new ItemTypeResolver(null);
            }
            string resolverId = session.Id;
            lock (resolvers.SyncRoot)
            {
                if (resolvers.ContainsKey(resolverId))
                {
                    return (ItemTypeResolver)resolvers[resolverId];
                }
                // The new resolver is created inside the lock, so its constructor adds it to
                // resolvers under that same lock.
                return new ItemTypeResolver(session);
            }
        }        
    }
}
