/*
 * Records one identity check for a form: SDK token, applicant and check ids, start and done times,
 * state, and first name and surname.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class OnfidoCheckModel
    {
        public Guid FormCode { get; set; }
        public string SdkToken { get; set; }
        public string ApplicantId { get; set; }
        public string CheckId { get; set; }
        public DateTime? CheckStartTime { get; set; }
        public DateTime? CheckDoneTime { get; set; }
        public OnfidoCheckStateEnum CheckState { get; set; }
        public DateTime SysCreated { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }

        /// <summary>
        /// True only for Failed, Passed and NameMismatch. Every other OnfidoCheckStateEnum value,
        /// including any added later, counts as not finished.
        /// </summary>
        public bool IsFinished()
        {
            return (CheckState == OnfidoCheckStateEnum.Failed)
                || (CheckState == OnfidoCheckStateEnum.Passed)
                || (CheckState == OnfidoCheckStateEnum.NameMismatch);
        }
    }
}
