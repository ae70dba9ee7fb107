/*
 * Represents one scripted entry of a tutorial's server exchange. Handle either returns a
 * fabricated success response built from the entry's body, or returns null after marking the
 * outgoing body with "tutorial":true so the real request is sent flagged.
 */
using SimpleJSON;

namespace tutorial
{
    public class TutorialRequest
    {
        private const string KEY_NAME = "name";
        private const string KEY_BODY = "body";
        private const string KEY_BODY_F = "body_f";
        private const string KEY_BODY_M = "body_m";
        private const string KEY_STATUS = "status";

        private const string SUCCESS = "success";

        private const string TUTOR_MARK = "\"tutorial\":true, ";

        private JSONNode m_Json;
        private string m_Response;

        public TutorialRequest(JSONNode json)
        {
            m_Json = json;
        }

        public string Handle(int index, ref string body)
        {
            parse(m_Json);
            if (m_Response != null)
            {
                return m_Response;
            }

            //Basically, I want to insert "tutorial":true into any answer
            int insertingIndex = body.IndexOf('{');
            body = body.Insert(insertingIndex + 1, TUTOR_MARK);
            return null;
        }

        private void parse(JSONNode json)
        {
            string request = (string)json[KEY_NAME];
            string bodyName = null;

            // A plain body wins; the gendered pair is used only when both keys exist, and
            // otherwise no fake response is made.
            if (JsonUtils.HasKey(json, KEY_BODY))
            {
                bodyName = KEY_BODY;
            }
            else if (
                JsonUtils.HasKey(json, KEY_BODY_M)
                && JsonUtils.HasKey(json, KEY_BODY_F))
            {
                bodyName = Singleton<User>.instance.playerData.sex ? KEY_BODY_M : KEY_BODY_F;
            }

            if (bodyName != null)
            {
                ResponsePreprocessor.Preprocess(request, json[bodyName]);

                JSONNode response = JsonUtils.CreateObject();
                response[KEY_BODY] = json[bodyName];
                response[KEY_STATUS] = SUCCESS;
                m_Response = response.ToString();
            }
        }
    }
}
