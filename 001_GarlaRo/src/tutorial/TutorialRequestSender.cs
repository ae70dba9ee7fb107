/*
 * Wraps a real IRequestSender while a tutorial runs; Wrap must come first because most members
 * forward to it. AddRequest drops startShow, passes listed exception requests straight through,
 * and otherwise consumes one scripted TutorialRequest per body in queue order. Batches answered
 * entirely by the script are delivered locally after a short delay and kept for later; others go
 * to the server with tutorial marks. Step requests track progress through the server step names,
 * and Unwrap hands back the real sender, first sending saved and post_data requests unless
 * terminating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

namespace tutorial
{
    public class TutorialRequestSender : IRequestSender
    {
        /// <summary>
        /// Requests in this list go to the real sender untouched and consume no scenario entry.
        /// </summary>
        static private readonly int[] EXCEPTION_REQUESTS = {
            (int)RequestBehaviour.Requests.registration,
            (int)RequestBehaviour.Requests.login,
            (int)RequestBehaviour.Requests.logout,
            (int)RequestBehaviour.Requests.resendSmsCode,
            (int)RequestBehaviour.Requests.checkSmsCode,
            (int)RequestBehaviour.Requests.getAppsflyerId,
            (int)RequestBehaviour.Requests.getGameModuleInfoWithConfigVersion,
        };

        private const float FAKE_REQUEST_PING = 0.1f;
        private const int BLOCK_REQUEST = (int)RequestBehaviour.Requests.startShow;

        private IRequestSender mBaseSender;
        private ServerCommunicator.AnswerHandler mParseAnswer;
        /// <summary>
        /// One entry per request body, taken in order, so the script must match the order the game
        /// sends bodies; Dequeue throws InvalidOperationException once it is empty.
        /// </summary>
        private Queue<TutorialRequest> mScenario;
        /// <summary>
        /// Scripted-only requests kept so Unwrap can send them to the real server later, followed
        /// by post_data.
        /// </summary>
        private List<ServerRequest> mSavedRequests;
        private JSONArray mSkipRequests;
        private JSONArray mPostRequests;
        private string mName;
        /// <summary>
        /// Index into mServerStepsNames of the next step to send.
        /// </summary>
        private int mCurServerStep;

        private IList<string> mServerStepsNames;

        public TutorialRequestSender(string tutorName, JSONNode configJson, IList<string> serverStepsNames)
        {
            JSONNode responses = configJson["responses"];
            mName = tutorName;
            mCurServerStep = 0;
            mSkipRequests = configJson["skip_data"].AsArray;
            mPostRequests = configJson["post_data"].AsArray;
            mServerStepsNames = serverStepsNames;

            mScenario = new Queue<TutorialRequest>();
            for (int i = 0; i < responses.Count; ++i)
            {
                TutorialRequest scenarioRequest = new TutorialRequest(responses[i]);
                mScenario.Enqueue(scenarioRequest);
            }

            mSavedRequests = new List<ServerRequest>();
        }

        /// <summary>
        /// Clears saved requests, then sends in one ServerRequest every step not yet sent followed
        /// by skip_data; e.g. with five step names and the index at 2, steps 2, 3 and 4 go first.
        /// </summary>
        public void SendSkipRequests()
        {
            mSavedRequests.Clear();
            List<RequestFormat> requests = new List<RequestFormat>();
            while (mCurServerStep < mServerStepsNames.Count)
            {
                requests.Add(GenerateTutorialStep());//Send all server steps that has not been sent
                mCurServerStep++;
            }

            for (int i = 0; i < mSkipRequests.Count; ++i)
            {
                JSONNode skipData = mSkipRequests[i];
                requests.Add(GenerateRequest(skipData));
            }

            mBaseSender.AddRequest(new ServerRequest(null, requests.ToArray()));
        }

        public void SendTutorialStep()
        {
            RequestFormat stepRequest = GenerateTutorialStep();
            // The event gets the count of steps sent, so the first call sends name 0 and
            // dispatches 1; the list indexer throws once every name has been sent.
            mCurServerStep++;
            GameEventsDispatcher.DispatchTutorialStepEvent(mCurServerStep);
            //Send to server
            mBaseSender.AddRequest(new ServerRequest(null, stepRequest));
        }

        public ILoadable GetLoader()
        {
            return mBaseSender.GetLoader();
        }

        public void Wrap(IRequestSender toWrap)
        {
            mBaseSender = toWrap;
        }

        public IRequestSender Unwrap(bool termination)
        {
            // Terminating resets the step index and drops saved requests without sending them;
            // otherwise post_data is added as one ServerRequest after the saved ones and all go to
            // the real sender.
            if (termination)
            {
                Reset();
            }
            else
            {
                if (mPostRequests != null && mPostRequests.Count > 0)
                {
                    RequestFormat[] postRequests = new RequestFormat[mPostRequests.Count];
                    for (int i = 0; i < mPostRequests.Count; ++i)
                    {
                        postRequests[i] = GenerateRequest(mPostRequests[i]);
                    }
                    mSavedRequests.Add(new ServerRequest(null, postRequests));
                }

                if (mSavedRequests.Count > 0)
                {
                    mBaseSender.AddRequests(mSavedRequests);
                    mSavedRequests.Clear();
                }
            }

            IRequestSender result = mBaseSender;
            // The real sender is detached, so this instance needs Wrap again before further use.
            mBaseSender = null;
            return result;
        }

        public void SetAnswerHandler(ServerCommunicator.AnswerHandler parseAnswer)
        {
            // Kept so FakePing can deliver scripted answers through the same handler.
            mParseAnswer = parseAnswer;
            mBaseSender.SetAnswerHandler(parseAnswer);
        }

        public void SetSID(string a_value)
        {
            mBaseSender.SetSID(a_value);
        }

        public bool hasSID
        {
            get { return mBaseSender.hasSID; }
        }

        public void AddRequests(List<ServerRequest> requests)
        {
            for (int i = 0; i < requests.Count; ++i)
            {
                AddRequest(requests[i]);
            }
        }


        public void AddRequest(ServerRequest sr)
        {
            // The choice uses only the first request index: a batch led by startShow is dropped
            // whole.
            if (sr.indexes[0] == BLOCK_REQUEST)
            {
                return;
            }
            
            if (ArrayHelper.Exists(EXCEPTION_REQUESTS, sr.indexes[0]))
            {
                mBaseSender.AddRequest(sr);
                return;
            }

            List<string> fakeResponses = new List<string>();
            // Every body consumes a scenario entry, faked or not; a body sent for real is replaced
            // by its marked copy.
            for (int i = 0; i < sr.bodies.Count; ++i)
            {
                TutorialRequest scenarioRequest = mScenario.Dequeue();
                string body = sr.bodies[i];
                string fakeResponse = scenarioRequest.Handle(sr.indexes[i], ref body);
                if (fakeResponse != null)
                {
                    fakeResponses.Add(fakeResponse);
                }
                else
                {
                    sr.bodies[i] = body;
                }
            }

            //If all responses was faked
            if (fakeResponses.Count == sr.bodies.Count)
            {
                // Fake answers are joined into one JSON array, the request is saved, and the
                // coroutine runs on the RequestBehaviour singleton since this class is not a
                // MonoBehaviour.
                string body = JsonUtils.MakeJsonArray(fakeResponses, false, false);
                mSavedRequests.Add(sr);
                SingletonBehaviour<RequestBehaviour>.instance.StartCoroutine(FakePing(sr, body));
            }
            else
            {
                // A batch with any body passed on goes to the server whole, which answers every body.
                mBaseSender.AddRequest(sr);
            }
        }

        public void Reset()
        {
            mCurServerStep = 0;
            mSavedRequests.Clear();
            mBaseSender.Reset();
        }


        public void ClearDestroyableSenders()
        {
            mBaseSender.ClearDestroyableSenders();
        }

        public void ClearSender(IGetRequestAnswer sender)
        {
            mBaseSender.ClearSender(sender);
        }

        public void AddLastRequestInfo(StringBuilder sb)
        {
            mBaseSender.AddLastRequestInfo(sb);
        }

        /// <summary>
        /// After FAKE_REQUEST_PING seconds the joined answer goes to the handler as if the server
        /// had replied, then the request's sender is cleared.
        /// </summary>
        private IEnumerator FakePing(ServerRequest sr, string answer)
        {
            yield return new WaitForSeconds(FAKE_REQUEST_PING);
            List<ServerRequest> requests = new List<ServerRequest>();
            requests.Add(sr);
            mParseAnswer(requests.AsReadOnly(), answer, 0f);
            sr.ClearSender(true);
        }
        
        private RequestFormat GenerateTutorialStep()
        {
            return GenerateTutorialStep(mServerStepsNames[mCurServerStep], mName);
        }

        private RequestFormat GenerateRequest(JSONNode reqJson)
        {
            // The name is parsed into a Requests value and the data node is sent as its JSON text.
            string reqName = reqJson["name"].Value;
            RequestBehaviour.Requests request = StringUtils.ParseEnum<RequestBehaviour.Requests>(reqName);
            string body = reqJson["data"].ToString();
            return new RequestFormat(request, body);
        }

        public static RequestFormat GenerateTutorialStep(string stepName, string tutorialName)
        {
            // The body is a JSON string of step and tutorial joined by a comma, e.g. "intro,main"
            // for step intro and tutorial main.
            string body = '\"' + stepName + ',' + tutorialName + '\"';
            return new RequestFormat(RequestBehaviour.Requests.tutorialStep, body);
        }
    }
}
