/*
 * Two data-transfer classes for the Norteren API. ProjectInfo is the result of the page-info calls
 * in NorterenClientBase. Event is the type those calls read, create and update for events. Both
 * hold only get/set properties over backing fields, with no validation or logic, so values stay
 * exactly as they were set.
 */
using System;

namespace ValmeZo.NorterenAPI
{
    /// <summary>
    /// Returned by GetPageInfoProjectFromId and GetPageInfoProject. It identifies a project by Id,
    /// Code and Name and records its owner and repository details.
    /// </summary>
    public class ProjectInfo
    {
        private string _Id;

        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private string _Code;

        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Description;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _TimeZone;

        public string TimeZone
        {
            get { return _TimeZone; }
            set { _TimeZone = value; }
        }

        /// <summary>
        /// IsPrivate, IsOwned and IsFollowed are plain bools, so they read false when never set.
        /// </summary>
        private bool _IsPrivate;

        public bool IsPrivate
        {
            get { return _IsPrivate; }
            set { _IsPrivate = value; }
        }

        private string _Owner;

        public string Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }

        private string _OwnerId;

        public string OwnerId
        {
            get { return _OwnerId; }
            set { _OwnerId = value; }
        }

        private bool _IsOwned;

        public bool IsOwned
        {
            get { return _IsOwned; }
            set { _IsOwned = value; }
        }

        private string _GithubOwner;

        public string GithubOwner
        {
            get { return _GithubOwner; }
            set { _GithubOwner = value; }
        }

        private string _RepositoryName;

        public string RepositoryName
        {
            get { return _RepositoryName; }
            set { _RepositoryName = value; }
        }

        private bool _IsFollowed;

        public bool IsFollowed
        {
            get { return _IsFollowed; }
            set { _IsFollowed = value; }
        }
    }

    /// <summary>
    /// Serves as both the request body and the response type of UpdateEvent and CreateEvent, and as
    /// the response of ReadEvent.
    /// </summary>
    public class Event
    {
        private string _Calendar;

        public string Calendar
        {
            get { return _Calendar; }
            set { _Calendar = value; }
        }

        private string _Id;

        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _TimeZone;

        public string TimeZone
        {
            get { return _TimeZone; }
            set { _TimeZone = value; }
        }

        /// <summary>
        /// StartDate is not nullable, so an event never given a start holds
        /// default(DateTimeOffset). EndDate and Duration can be null to mark them as absent.
        /// </summary>
        private DateTimeOffset _StartDate;

        public DateTimeOffset StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }


        private Nullable<DateTimeOffset> _EndDate;

        public Nullable<DateTimeOffset> EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }


        /// <summary>
        /// Nothing here enforces a unit for Duration or checks it against StartDate and EndDate.
        /// </summary>
        private Nullable<decimal> _Duration;

        public Nullable<decimal> Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }


        private string _Status;

        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private string _IssueUrl;


        public string IssueUrl
        {
            get { return _IssueUrl; }
            set { _IssueUrl = value; }
        }

        private string _Content;

        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }

        /// <summary>
        /// ContentType is free text stored beside Content, and nothing here checks that the two
        /// agree.
        /// </summary>
        private string _ContentType;

        public string ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }
    }
}
