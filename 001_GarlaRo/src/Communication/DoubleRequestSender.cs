/*
 * Puts two request senders behind one IRequestSender. Configuration calls (answer handler, SID,
 * reset, clearing) go to both senders, while requests, hasSID, the loader and last-request info
 * use only the main sender. AddMinorRequest is the only path to the minor sender. Wrap and Unwrap
 * are not supported.
 */
using System.Collections.Generic;
using System.Text;

namespace Communication
{
    public class DoubleRequestSender : IRequestSender
    {
        private readonly IRequestSender mMainRequestSender;
        private readonly IRequestSender mMinorRequestSender;
        /// <summary>
        /// Holds main then minor, used to send each broadcast call to both.
        /// </summary>
        private readonly IRequestSender[] mAllSenders;

        public DoubleRequestSender(IRequestSender mainRequestSender, IRequestSender minorRequestSender)
        {
            mMainRequestSender = mainRequestSender;
            mMinorRequestSender = minorRequestSender;

            mAllSenders = new IRequestSender[2];
            mAllSenders[0] = mMainRequestSender;
            mAllSenders[1] = mMinorRequestSender;
        }

        /// <summary>
        /// Example: until SetSID has given the minor sender a SID, minor requests travel through
        /// the main sender instead.
        /// </summary>
        public void AddMinorRequest(ServerRequest sr)
        {
            if (mMinorRequestSender.hasSID)
                mMinorRequestSender.AddRequest(sr);
            else
                mMainRequestSender.AddRequest(sr);
        }
        #region IRequestSender

        /// <summary>
        /// Both wrapping calls throw NotSupportedException.
        /// </summary>
        void IRequestSender.Wrap(IRequestSender toWrap)
        {
            throw new System.NotSupportedException();
        }

        IRequestSender IRequestSender.Unwrap(bool termination)
        {
            throw new System.NotSupportedException();
        }
        
        void IRequestSender.SetAnswerHandler(ServerCommunicator.AnswerHandler parseAnswer)
        {
            foreach (IRequestSender sender in mAllSenders)
            {
                sender.SetAnswerHandler(parseAnswer);
            }
        }

        bool IRequestSender.hasSID
        {
            // Reflects only the main sender's SID.
            get { return mMainRequestSender.hasSID; }
        }

        void IRequestSender.SetSID(string value)
        {
            foreach (IRequestSender sender in mAllSenders)
            {
                sender.SetSID(value);
            }
        }

        /// <summary>
        /// Ordinary requests never reach the minor sender.
        /// </summary>
        void IRequestSender.AddRequest(ServerRequest sr)
        {
            mMainRequestSender.AddRequest(sr);
        }

        void IRequestSender.AddRequests(List<ServerRequest> requests)
        {
            mMainRequestSender.AddRequests(requests);
        }

        ILoadable IRequestSender.GetLoader()
        {
            return mMainRequestSender.GetLoader();
        }

        void IRequestSender.Reset()
        {
            foreach (IRequestSender sender in mAllSenders)
            {
                sender.Reset();
            }
        }
        
        void IRequestSender.ClearDestroyableSenders()
        {
            foreach (IRequestSender sender in mAllSenders)
            {
                sender.ClearDestroyableSenders();
            }
        }

        void IRequestSender.ClearSender(IGetRequestAnswer senderClient)
        {
            foreach (IRequestSender sender in mAllSenders)
            {
                sender.ClearSender(senderClient);
            }
        }

        /// <summary>
        /// Only the main sender contributes diagnostic info.
        /// </summary>
        void IRequestSender.AddLastRequestInfo(StringBuilder sb)
        {
            mMainRequestSender.AddLastRequestInfo(sb);
        }

        #endregion
    }
}
