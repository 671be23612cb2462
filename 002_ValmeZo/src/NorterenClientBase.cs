/*
 * Declares the transport verbs as abstract methods and builds typed calls for events, project page
 * info and token checks on top of them. A subclass decides how Get, Put, Post and Delete reach the
 * server. Each helper only formats a relative path and names the response type.
 */
using ValmeZo.NorterenAPI;
using Sydadex.Sql;

namespace ValmeZo {
    internal abstract class NorterenClientBase {
        public abstract T Get<T>(string path);
        public abstract T Delete<T>(string path);
        /// <summary>
        /// The body defaults to default(T1), which is null for reference types, so Post and Put can
        /// be called without one.
        /// </summary>
        public abstract T2 Post<T1, T2>(string path, T1 obj = default(T1));
        public abstract T2 Put<T1, T2>(string path, T1 obj = default(T1));



        public Event ReadEvent(string projectId, string eventId) {
            // For example, ReadEvent("p1", "e7") requests v1/events/p1/e7; UpdateEvent and
            // DeleteEvent use the same path.
            return Get<Event>(string.Format("v1/events/{0}/{1}", projectId, eventId));
        }

        public Event UpdateEvent(string projectId, string eventId, Event obj) {
            return Put<Event, Event>(string.Format("v1/events/{0}/{1}", projectId, eventId), obj);
        }

        /// <summary>
        /// Creating an event posts to the project-level path, without an event id.
        /// </summary>
        public Event CreateEvent(string projectId, Event obj) {
            return Post<Event, Event>(string.Format("v1/events/{0}", projectId), obj);
        }


        public JsonMessage DeleteEvent(string projectId, string eventId) {
            return Delete<JsonMessage>(string.Format("v1/events/{0}/{1}", projectId, eventId));
        }

        public ProjectInfo GetPageInfoProjectFromId(string projectId) {
            return Get<ProjectInfo>(string.Format("pages/info/{0}", projectId));
        }

        public ProjectInfo GetPageInfoProject(string username, string shortName) {
            return Get<ProjectInfo>(string.Format("pages/info/{0}/{1}", username, shortName));
        }
    
        public JsonMessage ValidateToken(string token){
            return Get<JsonMessage>(string.Format("v1/token/{0}", token));

        }

    }

}
