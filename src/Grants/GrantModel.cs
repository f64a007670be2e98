/*
 * Represents one stored grant: key, type, subject, session, client, description, timestamps and a
 * Data string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Grants
{
    public class GrantModel
    {
        /// <summary>
        /// Required strings fail validation when null or empty; SessionId, Description and Data may
        /// be omitted.
        /// </summary>
        [Required]
        public string Key { get; set; }

        [Required]
        public string Type { get; set; }

        [Required]
        public string SubjectId { get; set; }

        public string SessionId { get; set; }

        [Required]
        public string ClientId { get; set; }
        public string Description { get; set; }

        [Required]
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Nullable, so a grant may have no expiration or consumption time.
        /// </summary>
        public DateTime? Expiration { get; set; }
        public DateTime? ConsumedTime { get; set; }
        public string Data { get; set; }
    }
}
