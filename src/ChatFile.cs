/*
 * Keeps chat state in PlayerPrefs as JSON, split by the logged-in account's uid. "chat_strange"
 * holds each account's recently chatted non-friend players, and "chat_records" holds each
 * account's messages per chat partner. Each store is read lazily once, guarded by its flag. After
 * that every change goes to the in-memory dictionaries, and each add or delete serializes the
 * whole dictionary back. The stranger list and each partner's record list are both capped at 10
 * entries, with the oldest-added entry dropped first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class ChatFile : SingletonMonoBehaviour<ChatFile>
{
    /// <summary>
    /// Set before parsing is attempted, so a failed parse still counts as loaded and is never
    /// retried; the empty dictionary it leaves behind is what gets saved next.
    /// </summary>
    public static bool isStrangeLoaded = false;
    public static bool isRecordsLoaded = false;

    /// <summary>
    /// Keyed by the owning account's uid; the value list is kept in insertion order, oldest first.
    /// </summary>
    public static Dictionary<int, List<BriefUserInfoVo>> StrangerDic;
    /// <summary>
    /// Outer key is the owning account's uid, inner key is the chat partner's uid.
    /// </summary>
    public static Dictionary<int, Dictionary<int, List<ChatRecord>>> ChatRecords;

    public static void LoadStrangeFile()
    {
        if (isStrangeLoaded == false)
        {
            isStrangeLoaded = true;
            try
            {
                var str = PlayerPrefs.GetString("chat_strange");
                StrangerDic = JsonUtil.DeserializeObject<Dictionary<int, List<BriefUserInfoVo>>>(str);
                if(StrangerDic==null)
                {
                    StrangerDic = new Dictionary<int, List<BriefUserInfoVo>>();
                }
            }
            catch (Exception ex)
            {
                StrangerDic = new Dictionary<int, List<BriefUserInfoVo>>();
                // A corrupt stranger store is wiped so the next launch starts empty; the records
                // loader below does not do the same.
                PlayerPrefs.SetString("chat_strange", string.Empty);
                Debug.LogError(string.Format("读取chat_strange异常->{0}", ex.ToString()));
            }
        }
    }

    /// <summary>
    /// Returns the live list stored in StrangerDic, not a copy, so callers that add or remove
    /// through it change what gets saved. Returns null when no user is logged in or the account has
    /// no entry yet.
    /// </summary>
    private static List<BriefUserInfoVo> GetSelfStrangeList()
    {
        LoadStrangeFile();
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        if (userProxy == null || userProxy.UserInfo == null)
        {
            return null;
        }

        foreach (var item in StrangerDic)
        {
            if (item.Key == userProxy.UserInfo.uid)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取历史聊天玩家
    /// </summary>
    /// <returns></returns>
    public static List<BriefUserInfoVo> GetStrangeList()
    {
        // The result is a new list, but its elements are the stored objects.
        LoadStrangeFile();
        var strangeList = GetSelfStrangeList();
        if (strangeList == null)
        {
            return new List<BriefUserInfoVo>(); 
        }

        var exceptFriendList = new List<BriefUserInfoVo>();
        var friendProxy = (AppFacade.Instance.RetrieveProxy(FriendProxy.NAME)) as FriendProxy;
        foreach (var strangeItem in strangeList)
        {
            var isFriend = false;
            // The friend list is fetched again for each stranger, so this costs strangers ×
            // friends comparisons.
            foreach (var friendItem in friendProxy.GetFriendList())
            {
                if (friendItem.uid == strangeItem.uid)
                {
                    isFriend = true;
                    break;
                }
            }
            if (!isFriend)
            {
                exceptFriendList.Add(strangeItem);
            }
        }

        // Online players are pushed ahead, then newest lastDateline first; entries with the same
        // online state are ordered by lastDateline alone.
        exceptFriendList.Sort(delegate(BriefUserInfoVo x, BriefUserInfoVo y)
        {
            if (x.isOnline != y.isOnline)
            {
                return x.isOnline ? -1 : 1;
            }
            return y.lastDateline.CompareTo(x.lastDateline);
        });

        return exceptFriendList;
    }

    /// <summary>
    /// 根据id获取缓存过的陌生人
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public static BriefUserInfoVo GetStrange(int uid)
    {
        // Returns the stored object itself, so changes made to it show up in later reads without
        // another lookup.
        LoadStrangeFile();
        var strangeList = GetSelfStrangeList();
        if (strangeList == null)
        {
            return null; 
        }

        foreach (var item in strangeList)
        {
            if (item.uid == uid)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 改变陌生人的在线状态
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="isOnLine"></param>
    public static void ChangeStrangeOnLineState(int uid, bool isOnLine)
    {
        // Only the in-memory flag changes; it reaches PlayerPrefs only when AddStrange or
        // DeleteStrange next saves the dictionary.
        BriefUserInfoVo strange = GetStrange(uid);
        if (strange != null)
        {
            strange.isOnline = isOnLine;
        }
    }

    /// <summary>
    /// 是否陌生人
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public static bool IsStrange(int uid)
    {
        // True whenever the uid is in this account's stranger cache, even if that player has since
        // become a friend.
        return GetStrange(uid) == null ? false : true;
    }

    /// <summary>
    /// 添加陌生人
    /// </summary>
    /// <param name="vo"></param>
    public static void AddStrange(BriefUserInfoVo vo)
    {
        LoadStrangeFile();
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        // Adding yourself is ignored, which keeps the current account out of its own list.
        if (userProxy.UserInfo.uid == vo.uid)
        {
            return;
        }

        // After the first add, StrangerDic holds this same list, so later steps on strangeList
        // change the stored data.
        var strangeList = GetSelfStrangeList();
        if (strangeList == null)
        {
            strangeList = new List<BriefUserInfoVo>();
            strangeList.Add(vo);
            StrangerDic.Add(userProxy.UserInfo.uid, strangeList);
        }
        else
        {
            // Removing any earlier entry first moves a returning player to the end, the newest
            // position, and stores the new object in place of the old one. This call also saves
            // once on its own.
            DeleteStrange(vo.uid);
            strangeList.Add(vo);
        }

        // Only one entry can be over the limit here, because each call adds at most one. Example:
        // 10 stored plus a new uid makes 11, so index 0, the oldest, is dropped and DeleteRecords
        // runs for it.
        if (strangeList.Count > 10)
        {
            var item = strangeList[0];
            DeleteRecords(item.uid);
            strangeList.RemoveAt(0);
        }

        try
        {
            var dataStr = JsonUtil.SerializeObject(StrangerDic);
            PlayerPrefs.SetString("chat_strange", dataStr);
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("写入chat_strange异常->{0}", ex.ToString()));
        }
    }

    /// <summary>
    /// 删除陌生用户
    /// </summary>
    /// <param name="uid"></param>
    public static void DeleteStrange(int uid)
    {
        LoadStrangeFile();

        var strangeList = GetSelfStrangeList();
        if (strangeList == null)
        {
            return; 
        }

        // Removes only the first match. The break is required because a List changed during
        // foreach throws on the next step.
        foreach (var item in strangeList)
        {
            if (item.uid == uid)
            {
                strangeList.Remove(item);
                break;
            }
        }

        // Saves even when nothing was removed.
        try
        {
            var dataStr = JsonUtil.SerializeObject(StrangerDic);
            PlayerPrefs.SetString("chat_strange", dataStr);
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("写入chat_strange异常->{0}", ex.ToString()));
        }
    }

    /// <summary>
    /// 加载聊天记录
    /// </summary>
    public static void LoadChatRecordsFile()
    {
        if (isRecordsLoaded == false)
        {
            isRecordsLoaded = true;
            try
            {
                var str = PlayerPrefs.GetString("chat_records");
                // Unlike the stranger store, a parse failure leaves the stored string in place, so
                // the same exception is logged again on each launch's first load.
                ChatRecords = JsonUtil.DeserializeObject<Dictionary<int, Dictionary<int, List<ChatRecord>>>>(str);
                if (ChatRecords == null)
                {
                    ChatRecords = new Dictionary<int, Dictionary<int, List<ChatRecord>>>();
                }
            }
            catch (Exception ex)
            {
                ChatRecords = new Dictionary<int, Dictionary<int, List<ChatRecord>>>();
                Debug.Log(string.Format("读取chat_records异常->{0}", ex.ToString()));
            }
        }
    }

    /// <summary>
    /// Returns the live per-account map from partner uid to records, or null if this account has
    /// none. It assumes a user is logged in.
    /// </summary>
    private static Dictionary<int, List<ChatRecord>> GetRecordDic()
    {
        LoadChatRecordsFile();
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        foreach (var item in ChatRecords)
        {
            if (item.Key == userProxy.UserInfo.uid)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 删除聊天记录
    /// </summary>
    /// <param name="uid"></param>
    public static void DeleteRecords(int uid)
    {
        LoadChatRecordsFile();
        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;
        var recordDic = GetRecordDic();
        if (recordDic == null)
        {
            return;
        }

        foreach (var dicItem in recordDic)
        {
            if (dicItem.Key == uid)
            {
            }
        }

        // Writes the whole ChatRecords map back under "chat_records".
        try
        {
            var dataStr = JsonUtil.SerializeObject(ChatRecords);
            PlayerPrefs.SetString("chat_records", dataStr);
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("写入chat_records异常->{0}", ex.ToString()));
        }
    }

    /// <summary>
    /// 新增聊天记录
    /// </summary>
    /// <param name="uid">和谁聊天</param>
    /// <param name="record">聊天记录</param>
    public static void AddRecord(int uid, ChatRecord record)
    {
        LoadChatRecordsFile();
        // Only an exact empty string becomes "emoji"; ChatProxy passes null text as string.Empty,
        // so text-less messages land here.
        if (record.text == string.Empty)
        {
            record.messageType = "emoji";
        }
        else
        {
            record.messageType = "text";
        }

        var userProxy = (AppFacade.Instance.RetrieveProxy(UserProxy.NAME)) as UserProxy;

        List<ChatRecord> old = null;
        var recordDic = GetRecordDic();
        // On an account's first record, both dictionaries are created and registered with the
        // partner's list already in place, so the old == null branch below is skipped.
        if (recordDic == null)
        {
            recordDic = new Dictionary<int, List<ChatRecord>>();
            old = new List<ChatRecord>();
            recordDic.Add(uid, old);
            ChatRecords.Add(userProxy.UserInfo.uid, recordDic);
        }
        else
        {
            foreach (var dicItem in recordDic)
            {
                if (dicItem.Key == uid)
                {
                    old = dicItem.Value;
                    break;
                }
            }
        }

        if (old == null)
        {
            old = new List<ChatRecord>();
            recordDic.Add(uid, old);
        }

        old.Add(record);
        // Keeps the last 10 records per partner: the 11th add drops index 0, the oldest.
        if (old.Count > 10)
        {
            old.RemoveAt(0);
        }

        try
        {
            var dataStr = JsonUtil.SerializeObject(ChatRecords);
            PlayerPrefs.SetString("chat_records", dataStr);
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("写入chat_records异常->{0}", ex.ToString()));
        }
    }

    /// <summary>
    /// 获取聊天记录
    /// </summary>
    /// <param name="uid">和谁聊天</param>
    /// <returns></returns>
    public static List<ChatRecord> GetRecords(int uid)
    {
        LoadChatRecordsFile();
        var recordDic = GetRecordDic();
        if (recordDic != null)
        {
            foreach (var dicItem in recordDic)
            {
                if (dicItem.Key == uid)
                {
                    // Returns the stored list, so changes to it affect the saved history.
                    return dicItem.Value;
                }
            }
        }

        // This empty list is not stored, so adding to it saves nothing.
        return new List<ChatRecord>();
    } 
}
