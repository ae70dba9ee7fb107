/*
 * Requests leaderboard (tops) rank tables from the server and fills the matching category with the
 * parsed players. Each load sends one of three request kinds and puts the category on a FIFO
 * queue. The single shared handler takes the oldest queued category for each response it receives.
 * This pairing is correct only if responses arrive in the order the requests were sent. The
 * handler reaches the queue through a static reference to the most recently constructed loader.
 */
using System.Collections.Generic;
using GarlaRo.Tops.Logic;
using SimpleJSON;
using System;
using UnityEngine;

namespace GarlaRo.Tops.Game
{
    public class TGCategoryLoader : TLBaseCategoryLoader, IDataContainer
    {
        private static TGCategoryLoader _sInstance;
        private Queue<TLCategory> _loadQueue;

        /// <summary>
        /// Every construction overwrites the static instance and registers HandleTopsRank for all
        /// three request kinds.
        /// </summary>
        public TGCategoryLoader()
        {
            _sInstance = this;

            _loadQueue = new Queue<TLCategory>();

            RequestBehaviour bhr = SingletonBehaviour<RequestBehaviour>.instance;
            bhr.SetHandler(RequestBehaviour.Requests.topsRankTableCurrent, HandleTopsRank);
            bhr.SetHandler(RequestBehaviour.Requests.topsRankTableFriends, HandleTopsRank);
            bhr.SetHandler(RequestBehaviour.Requests.topsRankTablePrevious, HandleTopsRank);
        }

        public void Reset()
        {
            _loadQueue.Clear();
        }

        protected override void LoadCategoryInternal(TLCategory category, string categoryName, bool isChallenge, bool isFirst)
        {
            // isFirst takes priority over isChallenge: the first load always asks for the current
            // table, a later challenge load asks for the previous table, and any other load asks
            // for the friends table.
            RequestBehaviour.Requests req;
            if (isFirst)
            {
                req = RequestBehaviour.Requests.topsRankTableCurrent;
            } 
            else if (isChallenge)
            {
                req = RequestBehaviour.Requests.topsRankTablePrevious;
            }
            else 
            {
                req = RequestBehaviour.Requests.topsRankTableFriends;
            }

            _loadQueue.Enqueue(category);
            SingletonBehaviour<RequestBehaviour>.instance.Send(req, null, categoryName);
        }

        /// <summary>
        /// A response with no live loader, or with nothing queued, is dropped without dequeuing
        /// anything.
        /// </summary>
        private static void HandleTopsRank(JSONNode json)
        {
            if (_sInstance == null)
            {
                return;
            }

            if (_sInstance._loadQueue.Count == 0)
            {
                return;
            }

            TLCategory category = _sInstance._loadQueue.Dequeue();

            try
            {
                JSONArray players = json["body"].AsArray;

                for (int i = 0; i < players.Count; ++i)
                {
                    TLPlayer player = null;
                    // A player entry that fails to parse is logged as a warning and skipped, so
                    // the rest of the list still loads.
                    try
                    {
                        player = ParsePlayer(players[i]);
                        category.AddPlayer(player);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogWarning(ex);
                    }

                }
            }
            catch (Exception e)
            { 
                Debug.LogException(e);
            }


            // This runs even when reading the body threw, so the category still completes, holding
            // whatever players were added before the failure.
            _sInstance.OnCategoryLoadComplete(category);
        }

        /// <summary>
        /// "diff" stays null and "reward" stays 0 when their keys are absent. The reward count is
        /// read from the nested "gold" field.
        /// </summary>
        private static TLPlayer ParsePlayer(JSONNode json)
        {
            int place = json["place"].AsInt;

            int? diff = null;
            if (JsonUtils.HasKey(json, "diff"))
            {
                diff = json["diff"].AsInt;
            }

            Player player = new Player();
            player.Parse(json["user"]);

            int score = json["score"].AsInt;

            int reward = 0;
            if (JsonUtils.HasKey(json, "reward"))
            {
                reward = json["reward"]["gold"].AsInt;
            }

            return new TLPlayer(place, player, score, reward, diff);
        }
    }
}
