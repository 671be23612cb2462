using Sydadex.API.Norteren;
using Sydadex.Sql;
using ValmeZo.NorterenAPI;

namespace ValmeZo
{
    /// <summary>
    /// Defines the common features for Norteren in ALL applications
    /// </summary>
    public interface INorteren
    {
        /// <summary>
        /// Inserts (when id does not exist) or updates (when id exists) an event in the application
        /// </summary>
        /// <param name="ev">The event to upsert</param>
        /// <param name="token">The user token to identify it</param>
        /// <returns>The event created</returns>
        Event UpsertEvent(Event ev, string token);

        /// <summary>
        /// Looks a project up by id; the next method looks it up by owner username and short name.
        /// </summary>
        ProjectInfo GetPageInfoProjectFromId(string token, string projectId);
        ProjectInfo GetPageInfoProject(string token, string username, string shortName);
        /// <summary>
        /// Checks if the token passed is valid for norteren.
        /// </summary>
        /// <param name="token">The token to check</param>
        /// <returns>result of the validation: invalid, incorrect, correct, found (returns my username)</returns>
        string ValidateToken(string token);

        /// <summary>
        /// Creates an event inside the given project, while UpsertEvent picks insert or update by
        /// event id.
        /// </summary>
        Event CreateEvent(string projectId, Event ev, string token);

        /// <summary>
        /// Returns a JsonMessage, not the event, unlike the other event methods.
        /// </summary>
        JsonMessage DeleteEvent(string token, Event ev);
        Event ReadEvent(string token, string projectId , string eventId);
    }
}
