/*
 * Builds a command that sends a Facebook SEND app request for one object ID to a list of recipient
 * IDs, with a localized message. A help request maps a skill number to one of four gift IDs, and a
 * reminder uses a fixed ID.
 */
using System;
using Facebook.Unity;

namespace Social.FacebookNS
{
	/// <summary>
	/// Sends a Facebook app request with a gift object to the given friends.
	/// </summary>
    public class FBAppRequestCommand : SNBaseCommand
    {
        /// <summary>
        /// These are object IDs passed to FB.AppRequest: four are chosen by skill number and one is
        /// used by the reminder.
        /// </summary>
        private const string FB_GIFT_LOOK = "839371519441815";
        private const string FB_GIFT_IQ = "404621956329485";
        private const string FB_GIFT_STYLE = "793904127313645";
        private const string FB_GIFT_ENERGY = "926260277408078";
        private const string FB_GIFT_REMINDER = "944632375554743";
		
        private string[] mToIDs;
        private string mObjectID;

        public FBAppRequestCommand(string[] toIDs, string objectID)
        {
            mToIDs = toIDs;
            mObjectID = objectID;            
        }

        public static SNBaseCommand CreateHelpCommand(string recieverId, int skillId)
        {
            return new FBAppRequestCommand(new string[]{recieverId}, GetSkillFbId(skillId));
        }

        public static SNBaseCommand CreateReminderCommand(string recieverId)
        {
            return new FBAppRequestCommand(new string[]{recieverId}, FB_GIFT_REMINDER);            
        }

        /// <summary>
        /// Numbers 1 to 4 each give one gift ID; any other, such as 0 or 5, throws
        /// NotSupportedException before a command is built.
        /// </summary>
        private static string GetSkillFbId(int id)
        {
            switch (id)
            {
                case 1:
                    return FB_GIFT_LOOK;
                case 2:
                    return FB_GIFT_IQ;
                case 3:
                    return FB_GIFT_STYLE;
                case 4:
                    return FB_GIFT_ENERGY;
                default:
                    throw new NotSupportedException();
            }
        }

        public override void Run()
        {
            string message = FCLocalization.instance.GetStr("ET_INBOX_HINT");

            // The empty strings send no data or title, and OnComplete binds to the IResult
            // overload below.
            FB.AppRequest(message, OGActionType.SEND, mObjectID, mToIDs, string.Empty, string.Empty, OnComplete);
        }

        protected override void OnClear()
        {
        }

        protected override void OnComplete()
        {
        }

        private void OnComplete(IResult result)
        {
            // If TestForErrors throws, CallComplete is never reached.
            FBParseUtils.TestForErrors(result);
            CallComplete();     
        }
    }
}
