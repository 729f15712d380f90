/*
 * Holds the game's display text as a singleton Unity component: Awake keeps the first instance and
 * destroys the GameObject of any later one, and Start fills the text fields through SetLanguage.
 * Short strings are static fields, readable without an instance, while the character, pet and
 * level-up decoration tables are instance fields reached through GetInstance. Many strings are
 * composite-format templates whose numbered placeholders callers fill with string.Format. A
 * separate dictionary of templates is read by GetTextFromServer, which substitutes named markers.
 * Nothing is filled until Start has run, so reads earlier than that see null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Two kinds of storage live side by side here: the static strings are shared by every instance,
/// and the collections belong to the instance that ran SetLanguage.
/// </summary>
public class TextDatas : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Set by the first Awake to run and null before that.
    /// </summary>
    private static TextDatas _instance;
    
    /// <summary>
    /// Returns null until some TextDatas has run Awake, so a caller that runs first in Unity's
    /// execution order gets null.
    /// </summary>
    public static TextDatas GetInstance()
    {
        return _instance;
    }
    
    /// <summary>
    /// Destroy removes the whole GameObject, not only this component, so a duplicate placed on an
    /// object that carries other components takes those components with it.
    /// </summary>
    private void Awake()
    {
        if(_instance==null){
            _instance = this;
        }else{
            Destroy (this.gameObject);
        }
    }
    #endregion

    #region Texts
    /// <summary>
    /// Every static string starts as null and is assigned only in SetLanguage. Because the fields
    /// are static, each call overwrites them for all readers at once.
    /// </summary>
    public static string START_GAME_LOAD;
    public static string LOADING;
    public static string LEVEL;
    public static string SCORE;
    public static string STAGE_NUM;
    public static string SHOES_MAX;
    public static string APPLICATION_CLOSE;
    public static string GOTITLE;
    public static string LOGOUT_COMPLETE;
    public static string DROPOUT_COMPLETE;
    public static string GIFT_SEND;
    public static string GOLD;
    public static string MONEY;
    public static string PURCHASE_SUCCESS;
    public static string PURCHASE_FAIL;
    public static string PURCHASE_GIFT;
    public static string TUTORIAL_WELCOME;
    public static string TUTORIAL_ISCANCEL;
    /// <summary>
    /// ITEM_NAME_n and ITEM_INFO_n are assigned together for n from 0 to 7, so the same n gives a
    /// matching name and description.
    /// </summary>
    public static string ITEM_NAME_0;
    public static string ITEM_INFO_0;
    public static string ITEM_NAME_1;
    public static string ITEM_INFO_1;
    public static string ITEM_NAME_2;
    public static string ITEM_INFO_2;
    public static string ITEM_NAME_3;
    public static string ITEM_INFO_3;
    public static string ITEM_NAME_4;
    public static string ITEM_INFO_4;
    public static string ITEM_NAME_5;
    public static string ITEM_INFO_5;
    public static string ITEM_NAME_6;
    public static string ITEM_INFO_6;
    public static string ITEM_NAME_7;
    public static string ITEM_INFO_7;
    public static string POPUP_BUY_CHARACTER_TITLE;
    public static string POPUP_BUY_CHARACTER_CONTENT;
    public static string POPUP_BUY_VEHICLE_TITLE;
    public static string POPUP_BUY_VEHICLE_CONTENT;
    public static string POPUP_BUY_GOLD_TITLE;
    public static string POPUP_BUY_GOLD_CONTENT;
    public static string POPUP_BUY_GOLD_CONFORM_CONTENT;
    public static string POPUP_BUY_GOLD_CONFORM_CONTENT_CHINAMOBILE;
    public static string POPUP_BUY_MONEY_TITLE;
    public static string POPUP_BUY_MONEY_CONTENT;
    public static string CM_POPUP_BUY_MONEY_CONTENT;
    public static string POPUP_BUY_MONEY_CONFORM_CONTENT;
    public static string POPUP_BUY_RUBY_RELAY;
    public static string POPUP_BUY_SHOES_TITLE;
    public static string POPUP_BUY_SHOES_CONTENT;
    public static string POPUP_BUY_SHOES_CONFORM_CONTENT;
    public static string CM_POPUP_BUY_SHOES_TITLE;
    public static string CM_POPUP_BUY_SHOES_CONTENT;
    public static string CM_POPUP_BUY_SHOES_CONFORM_CONTENT;
    public static string POPUP_BUY_PETSLOT;
    public static string POPUP_BUY_EVENTGOODS;
    public static string POPUP_MISSION_NONE;
    public static string POPUP_REWARD_GETITEM;
    public static string POPUP_REWARD_GETMONEY;
    public static string POPUP_PET_COMPLETE;
    public static string POPUP_SYSTEMINFO;
    public static string POPUP_MAIL;
    public static string POPUP_MAIL_ID;
    public static string POPUP_MAIL_VN;
    public static string POPUP_MAIL_SUBJECT;
    public static string POPUP_MAIL_CONTENT;
    public static string POPUP_EVENT_BUTTON;
    public static string POPUP_EVENT_BUTTON_NONE;
    public static string POPUP_EVOLUTION_INFO;
    public static string POPUP_EVOLUTION_CONFORM;
    public static string POPUP_EVOLUTION_INTRODUCE;
    public static string POPUP_INVITE;
    public static string POPUP_INVITE_PANEL;
    public static string POPUP_SEND_SHOES;
    public static string POPUP_LOGOUT;
    public static string POPUP_DROPOUT;
    public static string POPUP_RANKUP;
    public static string POPUP_SEND_WIN;
    public static string POPUP_BLOCK_SHOES;
    public static string POPUP_UNBLOCK_SHOES;
    public static string POPUP_GUEST_MAX;
    public static string POPUP_RESTART_APP;
    public static string POPUP_RESTART_APP_CHANGE_LANG;
    public static string POPUP_FINISH_SEND_ERROR_AND_RESEND;
    public static string POPUP_FINISH_GUEST_MODE;
    public static string POPUP_MISSION_TITLE;
    public static string POPUP_WEIBO_BESTSCORE;
    public static string POPUP_WEIBO_RANKING;
    public static string POST_WEIBO_BESTSCORE;
    public static string POST_WEIBO_RANKING;
    public static string INFO_MAXLEVEL;
    public static string RESULT_SCORE;
    public static string RESULT_DISTANCE;
    public static string TIME_DIGITAL;
    public static string TIME_DAY_HOUR_MIN;
    public static string TIME_HOUR_MIN_SEC;
    public static string TIME_HOUR_MIN;
    public static string TIME_MIN_SEC;
    public static string TIME_MIN;
    public static string TIME_SEC;
    public static string SHOP_MYINFO_NAME;
    public static string SHOP_MYINFO_NAME2;
    public static string SHOP_TIP;
    public static string NOTICE_RELAY_RULE;
    public static string MISSION_TITLE_TYPE0;
    public static string MISSION_CONTENT_TYPE0;
    public static string MISSION_TITLE_TYPE1;
    public static string MISSION_CONTENT_TYPE1;
    public static string MISSION_TITLE_TYPE2;
    public static string MISSION_CONTENT_TYPE2;
    public static string MISSION_TITLE_TYPE3;
    public static string MISSION_CONTENT_TYPE3;
    public static string MISSION_TITLE_TYPE4;
    public static string MISSION_CONTENT_TYPE4;
    public static string INFO_PET_LAND;
    public static string INFO_PET_SKY;
    public static string INFO_PET_WINGCOIN_PERCENT;
    public static string INFO_PET_WINGCOIN_MULTIPLE;
    public static string INFO_PET_BOOSTER;
    public static string INFO_PET_BOMB;
    public static string INFO_PET_BRIDGE;
    public static string INFO_PET_MAGNET;
    public static string INFO_PET_MONEYBONUS;
    public static string INFO_PET_FEVERMAGNET;
    public static string INFO_PET_SPECIAL_NONE;
    public static string INFO_PET_SPECIAL_INFO;
    public static string INFO_FRIENDPOINT;
    public static string LEVELUP_NEXTLEVEL;
    public static string LEVELUP_NEXT_BONUS_POINT;
    public static string LEVELUP_NEXT_BONUS_MONEY;
    public static string LEVELUP_DID_LEVELUP;
    public static string LEVELUP_DID_LEVELBONUS;
    public static string LEVELUP_DID_MONEYBONUS;
    public static string PET_TYPE_LEGEND;
    public static string PET_TYPE_SUPERRARE;
    public static string PET_TYPE_RARE;
    public static string PET_TYPE_NORMAL;
    public static string PET_COMBINE_FIRSTSELECT;
    public static string PET_COMBINE_PLEASESELECT_TARGET;
    public static string PET_COMBINE_PLEASESELECT_MATERIAL;
    public static string PET_COMBINE_SUCCESS;
    public static string PET_COMBINE_FAIL;
    public static string PET_COMBINE_SUCCESS_INFO;
    public static string RESULT_LASTSPURT;
    public static string EVOLUTION_ING;
    public static string EVOLUTION_COMPLETE;
    /// <summary>
    /// Tutorial lines run from TUTORIAL_TALK_0 to TUTORIAL_TALK_34, 35 fields, and SetLanguage
    /// assigns each one.
    /// </summary>
    public static string TUTORIAL_TALK_0;
    public static string TUTORIAL_TALK_1;
    public static string TUTORIAL_TALK_2;
    public static string TUTORIAL_TALK_3;
    public static string TUTORIAL_TALK_4;
    public static string TUTORIAL_TALK_5;
    public static string TUTORIAL_TALK_6;
    public static string TUTORIAL_TALK_7;
    public static string TUTORIAL_TALK_8;
    public static string TUTORIAL_TALK_9;
    public static string TUTORIAL_TALK_10;
    public static string TUTORIAL_TALK_11;
    public static string TUTORIAL_TALK_12;
    public static string TUTORIAL_TALK_13;
    public static string TUTORIAL_TALK_14;
    public static string TUTORIAL_TALK_15;
    public static string TUTORIAL_TALK_16;
    public static string TUTORIAL_TALK_17;
    public static string TUTORIAL_TALK_18;
    public static string TUTORIAL_TALK_19;
    public static string TUTORIAL_TALK_20;
    public static string TUTORIAL_TALK_21;
    public static string TUTORIAL_TALK_22;
    public static string TUTORIAL_TALK_23;
    public static string TUTORIAL_TALK_24;
    public static string TUTORIAL_TALK_25;
    public static string TUTORIAL_TALK_26;
    public static string TUTORIAL_TALK_27;
    public static string TUTORIAL_TALK_28;
    public static string TUTORIAL_TALK_29;
    public static string TUTORIAL_TALK_30;
    public static string TUTORIAL_TALK_31;
    public static string TUTORIAL_TALK_32;
    public static string TUTORIAL_TALK_33;
    public static string TUTORIAL_TALK_34;

    /// <summary>
    /// Unlike the static strings, these collections are replaced with new objects on each
    /// SetLanguage call. A caller that kept a reference from an earlier call still sees the old
    /// contents.
    /// </summary>
    public Dictionary<string, string> CHAR_NAMES;
    public Dictionary<string, string> CHAR_INFOS;
    public string[] LEVELUP_INFO;
    public string[] PET_NAMES_NORMAL;
    public string[] PET_NAMES_RARE;
    public string[] PET_NAMES_SUPERRARE;
    public string[] PET_NAMES_LEGEND;
    /// <summary>
    /// Keyed by the same CHAR and RIDE keys used in CHAR_NAMES, with three strings per key.
    /// </summary>
    public Dictionary<string, string[]> LEVELUP_DECO_CHAR;
    public Dictionary<string, string[]> LEVELUP_DECO_VEHICLE;
    public Dictionary<string, string[]> LEVELUP_DECO_VEHICLE_EV1;
    #endregion

    #region textDataFromSever
    /// <summary>
    /// Has no initializer, and nothing in this class assigns it. While it is null,
    /// GetTextFromServer throws NullReferenceException from TryGetValue.
    /// </summary>
    public Dictionary<string, string> textDataFromSever;

    /// <summary>
    /// Passes string.Empty for giftruby, so a template's {giftruby} marker is left in the result as
    /// written.
    /// </summary>
    public string GetTextFromServer(string type_p, string from_p, string to_p)
    {
        return GetTextFromServer(type_p , from_p , to_p , string.Empty );
    }

    /// <summary>
    /// Looks up the template by type_p, then replaces every occurrence of {from}, {to} and
    /// {giftruby} in that order. An argument that is null or empty skips its replacement and leaves
    /// the marker in place. Example: with template "{from} sent {giftruby} to {to}", from "A", to
    /// "" and giftruby "3", the result is "A sent 3 to {to}".
    /// </summary>
    public string GetTextFromServer(string type_p, string from_p, string to_p , string giftruby_p)
    {
        // On a miss TryGetValue sets result to null, which is why the else branch returns
        // string.Empty itself instead of falling through to return result.
        string result = string.Empty;

        if ( textDataFromSever.TryGetValue(type_p , out result) )
        {
            // string.Replace matches ordinally and case-sensitively, so "{From}" is not replaced.
            // Because the replacements run in sequence, a from_p of "{to}" is itself turned into
            // to_p by the next step.
            if (System.String.IsNullOrEmpty(from_p) == false)
                result = result.Replace("{from}", from_p);
            if (System.String.IsNullOrEmpty(to_p) == false)
                result = result.Replace("{to}", to_p);
            if (System.String.IsNullOrEmpty(giftruby_p) == false)
                result = result.Replace("{giftruby}", giftruby_p);
        }
        else
            return string.Empty;

        // If the dictionary stores a null value for the key and every argument is empty, null is
        // returned rather than string.Empty.
        return result;
    }

    #endregion

    /// <summary>
    /// The texts are assigned here rather than in Awake. Components that read them in their own
    /// Awake therefore see null, and those reading in Start depend on script execution order.
    /// </summary>
    void Start ()
    {
        // Start passes the device's system language taken from Application.systemLanguage.
        SetLanguage(Application.systemLanguage);
    }

    /// <summary>
    /// Each call reassigns every field and builds each table as a new collection before its Add
    /// calls. Calling it again therefore never hits a duplicate-key exception.
    /// </summary>
    private void SetLanguage(SystemLanguage lang)
    {
        SystemLanguage _lang = lang;

        // 加载
        START_GAME_LOAD = "加载中";
        LOADING = "哇！正在加载中~";
        // {0} is a composite-format placeholder for string.Format. A literal brace in any of these
        // templates would have to be written as {{ or }}.
        LEVEL = "升到 {0}级啦！！";

        // 单位
        SCORE = "{0} 分";
        STAGE_NUM = "{0} 次";
        SHOES_MAX = "最多";

        // 退出
        APPLICATION_CLOSE = "退出游戏吗？";
        GOTITLE = "游戏将自动进入登录界面。。。";
        LOGOUT_COMPLETE = "成功注销！";
        DROPOUT_COMPLETE = "完成注销";

        // 赠送 & 购买
        GIFT_SEND = "赠送红宝石给\n\"{0}\"";
        GOLD = "红宝石";
        MONEY = "金币";
        PURCHASE_SUCCESS = "订单已提交\n请稍后到游戏内确认。";
        PURCHASE_FAIL = "尚未完成支付或\n支付已被您取消。";
        // The single quotes around {0} are literal text and surround the ruby count passed in.
        PURCHASE_GIFT = "您通过 message收到'{0}'红宝石";

        // 新手教程
        TUTORIAL_WELCOME = "欢迎光临~\n第一次玩Wind Runner吗？\n开始练习跑步吧！";
        TUTORIAL_ISCANCEL = "取消练习跑\n回到主页吗？";

        ITEM_NAME_0 = "开始猛冲";
        ITEM_INFO_0 = "开始游戏后\n飞行400米";
        ITEM_NAME_1 = "屏障";
        ITEM_INFO_1 = "无视一切障碍物1次";
        ITEM_NAME_2 = "最后冲刺";
        ITEM_INFO_2 = "死亡后\n仍然冲刺3秒";
        ITEM_NAME_3 = "接力跑";
        ITEM_INFO_3 = "死后换另一个角色\n继续跑";
        ITEM_NAME_4 = "灵兽";
        ITEM_INFO_4 = "召唤吃飞星的\n灵兽";
        ITEM_NAME_5 = "灵兽位置";
        ITEM_INFO_5 = "可以选择天空陆地的\n两种灵兽";
        ITEM_NAME_6 = "买金币";
        ITEM_INFO_6 = "买金币";
        ITEM_NAME_7 = "买红宝石";
        ITEM_INFO_7 = "买红宝石";

        // Dictionary.Add throws ArgumentException on a repeated key, so each key may appear only
        // once per table. The RIDE keys are inserted out of numeric order, which lookups by key do
        // not depend on.
        CHAR_NAMES = new Dictionary<string, string>();
        CHAR_NAMES.Add("CHAR1", "克洛伊");
        CHAR_NAMES.Add("CHAR2", "斯特拉");
        CHAR_NAMES.Add("CHAR3", "里奥");
        CHAR_NAMES.Add("CHAR4", "凯莉");
        CHAR_NAMES.Add("CHAR5", "卢克");
        CHAR_NAMES.Add("RIDE1", "芬里尔");
        CHAR_NAMES.Add("RIDE3", "格里芬");
        CHAR_NAMES.Add("RIDE2", "独角兽");
        CHAR_NAMES.Add("RIDE4", "白虎");
        CHAR_NAMES.Add("RIDE5", "弗恩");

        // Uses the same ten keys as CHAR_NAMES, so a key found in one table is also found in the
        // other.
        CHAR_INFOS = new Dictionary<string, string>();
        CHAR_INFOS.Add("CHAR1"  , "宝藏猎人");
        CHAR_INFOS.Add("CHAR2"  , "踩死怪物\n得到分数 x2");
        CHAR_INFOS.Add("CHAR3"  , "完成通吃得到的\n奖励分数 X5");
        CHAR_INFOS.Add("CHAR4"  , "暗黑公主\n开始猛冲 300M\n奖励时间得分三倍");
        CHAR_INFOS.Add("CHAR5"  , "宝物盗掘人\n飞天 x3\n开始猛冲 300米");

        CHAR_INFOS.Add("RIDE1"  , "复活一次");
        CHAR_INFOS.Add("RIDE3"  , "第三次跳跃按住\n可滑翔");
        CHAR_INFOS.Add("RIDE2"  , "三段跳");
        CHAR_INFOS.Add("RIDE4"  , "获得金币 x2");
        // The bracketed segment before the text and the [-] after it are stored as part of the
        // string value. Whatever displays the text receives them unchanged.
        CHAR_INFOS.Add("RIDE5"  , "[671A4F]基本具备两个屏障，\n进化后追加1个屏障[-]");

        POPUP_BUY_CHARACTER_TITLE   = "购买角色";
        // The escaped quotes put the name passed as {0} inside quote marks.
        POPUP_BUY_CHARACTER_CONTENT = "想购买角色\"{0}\"吗?";

        POPUP_BUY_VEHICLE_TITLE     = "购买骑宠";
        POPUP_BUY_VEHICLE_CONTENT   = "想购买骑宠 \"{0}\"吗？";

        POPUP_BUY_GOLD_TITLE            = "您的红宝石不足";
        POPUP_BUY_GOLD_CONTENT          = "请购买红宝石。";
        // Ends with a newline, so anything drawn after this text starts on a new line.
        POPUP_BUY_GOLD_CONFORM_CONTENT  = "购买 {0} 红宝石吗？\n";
        // Takes three arguments: {0} is the ruby count, {1} the yuan amount and {2} the point
        // figure. A caller must pass them in that order.
        POPUP_BUY_GOLD_CONFORM_CONTENT_CHINAMOBILE = "尊敬的客户，您即将购买的是\n\n游戏名：旋风跑跑\n道具名：{0} 红宝石\n提供商：示例游戏公司\n\n资费说明：\n{2}点（即消费{1}元人民币），点击确认按钮确认购买，中国移动";

        POPUP_BUY_MONEY_TITLE           = "您的金币不足";
        POPUP_BUY_MONEY_CONTENT         = "请购买金币。";
        // The placeholder order here differs from the ruby template above: {0} is the yuan amount
        // and {1} the coin count. Passing one argument list to both swaps numbers in one of them.
        // Example: (100, 2, 200) gives "100 红宝石 … 消费2元" above but "2金币 … 消费100元" here.
        CM_POPUP_BUY_MONEY_CONTENT      = "尊敬的客户，您即将购买的是\n\n游戏名：旋风跑跑\n道具名：{1}金币\n提供商：示例游戏公司\n\n资费说明：\n{2}点（即消费{0}元人民币），点击确认按钮确认购买，中国移动";
        // {0} is the coin count and {1} the ruby price, the same order
        // POPUP_BUY_SHOES_CONFORM_CONTENT uses.
        POPUP_BUY_MONEY_CONFORM_CONTENT = "您想购买 {0} 金币吗？\n售价：{1} 个红宝石";

        // The three-ruby cost is fixed inside the text rather than supplied as a placeholder, so a
        // change to the revive cost needs a matching edit here.
        POPUP_BUY_RUBY_RELAY            = "要复活吗？ \n (3红宝石可原地复活。)";

        POPUP_BUY_SHOES_TITLE           = "您的鞋子不足";
        POPUP_BUY_SHOES_CONTENT         = "请购买鞋子。";
        POPUP_BUY_SHOES_CONFORM_CONTENT = "您想购买 {0} 只鞋子吗？\n售价：{1} 个红宝石";

        CM_POPUP_BUY_SHOES_TITLE            = "您的鞋子不足";
        // Contains no placeholders. The item count and charge are fixed in the text, so format
        // arguments leave it unchanged.
        CM_POPUP_BUY_SHOES_CONTENT          = "尊敬的客户，您即将购买的是\n\n游戏名：旋风跑跑\n道具名：5 只鞋子\n提供商：示例游戏公司\n\n资费说明：\n200点（即消费2元人民币），点击确认按钮确认购买，中国移动";
        CM_POPUP_BUY_SHOES_CONFORM_CONTENT  = "CM_您想购买 {0} 只鞋子吗？\n售价：{1} 个红宝石";

        // {0} is the ruby count spent on the extra pet slot.
        POPUP_BUY_PETSLOT               = "消费{0}个红宝石，购买追加灵兽位置吗？";
        POPUP_BUY_EVENTGOODS            = "使用{0}购买特别惊喜吗？";

        POPUP_MISSION_NONE              = "您已经完成\n每日任务";
        POPUP_REWARD_GETITEM            = "您已经获得了 {0} 道具。";
        POPUP_REWARD_GETMONEY           = "您已经获得了 {0} 金币。";
        POPUP_PET_COMPLETE              = "您已经召唤好了 {0}。";

        // All four indexes, {0} to {3}, must be supplied. string.Format throws FormatException
        // when a template refers to an index beyond the arguments given.
        POPUP_SYSTEMINFO                = "用户ID : {0}\n当前版本 : {1}\n最新版本 : {2}\n客服邮箱 : {3}";

        POPUP_MAIL                      = "support@game-service.example";
        POPUP_MAIL_ID                   = "support@game-service.example";
        POPUP_MAIL_VN                   = "support@game-service.example";
        POPUP_MAIL_SUBJECT              = "Contact( {0} )";
        POPUP_MAIL_CONTENT              = "App center ID : {0}\n";

        // The bracketed segments switch between parts of the text and are stored verbatim. The 1%
        // and 50% figures are fixed in the text, not placeholders.
        POPUP_EVOLUTION_INFO            = "[37DCE2]进化后可以进行追加升级。\n[ffd632]升级时所需要的金币比之前更多，\n每次升级时可获得的得分、\n金币增加1%（最高上限50%）。[-]";
        POPUP_EVOLUTION_CONFORM         = "使用 {0} 红宝石进化骑宠吗？";
        // "25级" is fixed text. If the evolution level threshold changes, this string has to be
        // edited to match.
        POPUP_EVOLUTION_INTRODUCE       = "骑宠等级达到[FFECBB]25级[-]的话，您可以[A887CB]进化[-]骑宠";

        // {0} is a count of invitations, and the reward amounts in the same sentence are fixed in
        // the text.
        POPUP_INVITE                    = "邀请 {0} 次会获得1个鞋子与5友好值。\n您要发送邀请信息吗？";
        POPUP_INVITE_PANEL              = "请 '{0}' \n 一起分享游戏。";
        POPUP_SEND_SHOES                = "给 {0} 鞋子\n会增加3个友好值。\n您要发鞋子与信息吗？";

        POPUP_LOGOUT                    = "确定要注销当前帐号？";
        POPUP_DROPOUT                   = "删除账号\n会失去所有鞋子、金币、红宝石以及账号信息，\n同时一天之内不能使用该账号\n您要删除账号吗？";

        POPUP_RANKUP                    = "您的排行上升了 {0}。";
        POPUP_SEND_WIN                  = "向 {0} 好友炫耀会增加5个友好值。\n您要发信息吗？";

        POPUP_BLOCK_SHOES               = "是否拒绝接受好友赠送的鞋子？";
        POPUP_UNBLOCK_SHOES             = "还原接受鞋子设定吗？";

        POPUP_GUEST_MAX                 = "一天最多试玩5次。";

        POPUP_RESTART_APP               = "等了很久了。重新开始游戏。";
        POPUP_RESTART_APP_CHANGE_LANG   = "语言设定变更。重新开始游戏。";
        POPUP_FINISH_SEND_ERROR_AND_RESEND = "信息通信失败。\n通信在开始。";
        POPUP_FINISH_GUEST_MODE         = "还没跑过瘾吧？连网进入游戏，\n不仅能使用帅气坐骑和可爱灵兽，\n还能和好友一起竞争赛跑哦！";

        POPUP_MISSION_TITLE             = "每日任务";

        POPUP_EVENT_BUTTON              = "您要去确认\n活动消息吗？";
        POPUP_EVENT_BUTTON_NONE         = "无活动正在进行。";

        POPUP_WEIBO_BESTSCORE           = "popup_weibo BestScore";
        POPUP_WEIBO_RANKING             = "popup_weibo Ranking";

        POST_WEIBO_BESTSCORE            = "post test BestScore";
        POST_WEIBO_RANKING              = "post test Ranking";

        INFO_MAXLEVEL                   = "最高等级";

        // RESULT_SCORE has the same template as SCORE, so either one formats a number the same
        // way.
        RESULT_SCORE                    = "{0} 分";
        RESULT_DISTANCE                 = "{0} 米";

        // D2 is the standard integer format that pads to at least two digits. For example, 5, 7
        // and 3 give "05:07:03". Float or double arguments throw FormatException because D applies
        // only to integral types.
        TIME_DIGITAL                    = "{0:D2}:{1:D2}:{2:D2}";
        // The TIME templates go from largest to smallest unit, and each numbered placeholder takes
        // one integer per unit in that order.
        TIME_DAY_HOUR_MIN               = "{0}天 {1}小时 {2}分";
        TIME_HOUR_MIN_SEC               = "{0}小时 {1}分 {2}秒";
        TIME_HOUR_MIN                   = "{0}小时 {1}分";
        TIME_MIN_SEC                    = "{0}分 {1}秒";
        TIME_MIN                        = "{0}分";
        TIME_SEC                        = "{0}秒";
        
        SHOP_MYINFO_NAME                = "Lv.{0}";
        // {0} is followed by a newline and then the bonus percentage as {1}. The % sign is literal
        // text, so the caller passes the bare number.
        SHOP_MYINFO_NAME2               = "{0}\n[672d07]得分/金币 [FFC23F]+{1}%";

        SHOP_TIP                        = string.Empty;

        NOTICE_RELAY_RULE               = "为了接力\n需要两个以上的角色。";

        MISSION_TITLE_TYPE0             = "得分达成";
        MISSION_CONTENT_TYPE0           = "达成了{0}得分";
        MISSION_TITLE_TYPE1             = "距离达成";
        MISSION_CONTENT_TYPE1           = "跑 {0} 米";
        MISSION_TITLE_TYPE2             = "刷怪达成";
        MISSION_CONTENT_TYPE2           = "杀死 {0}只怪兽！";
        MISSION_TITLE_TYPE3             = "Bonus score达成";
        MISSION_CONTENT_TYPE3           = "获得 {0} 星bonus";
        MISSION_TITLE_TYPE4             = "收集飞星";
        MISSION_CONTENT_TYPE4           = "收集 {0} 飞星";

        INFO_PET_LAND                   = "陆地宠物";
        INFO_PET_SKY                    = "飞行宠物 ";
        // The % signs here are literal, so callers pass plain numbers, and values like 0.5 print
        // as given rather than as percentages.
        INFO_PET_WINGCOIN_PERCENT       = "生成飞星 + {0} %";
        INFO_PET_WINGCOIN_MULTIPLE      = "获得额外星得分 x{0}";
        INFO_PET_BOOSTER                = "飞天 +{0} 秒";
        INFO_PET_BOMB                   = "无敌巨人 +{0} 秒";
        INFO_PET_BRIDGE                 = "云桥 +{0}秒";
        INFO_PET_MAGNET                 = "星磁铁 +{0}秒";
        INFO_PET_MONEYBONUS             = "通吃的奖励分数 +{0}%";
        INFO_PET_FEVERMAGNET            = "Fever Time时发动星磁铁的机会";
        INFO_PET_SPECIAL_NONE           = "无";
        // {1} appears before {0} in the text, so the argument order does not follow the visual
        // order: {0} is the quoted item and {1} comes first.
        INFO_PET_SPECIAL_INFO           = "生成\n{1} \"{0}\"\nevery fixed period";

        // The 100 after the slash is fixed text, so only the current value {0} and the remaining
        // amount {1} are supplied.
        INFO_FRIENDPOINT                = "[FFFF00]{0}/100[-] （今天还可获得{1}友好值）";

        LEVELUP_NEXTLEVEL               = "下一个等级";
        LEVELUP_NEXT_BONUS_POINT        = "得分 +{0}%";
        LEVELUP_NEXT_BONUS_MONEY        = "金币 +{0}%";
        // The value inside the square brackets is supplied through {0}, and the brackets
        // themselves stay as literal text.
        LEVELUP_DID_LEVELUP             = "额外星产生几率提高到\n [{0}].";
        LEVELUP_DID_LEVELBONUS          = "得分 + {0}%";
        LEVELUP_DID_MONEYBONUS          = "金币 + {0}%";

        PET_TYPE_LEGEND                 = "传说";
        PET_TYPE_SUPERRARE              = "超稀有";
        PET_TYPE_RARE                   = "稀有";
        PET_TYPE_NORMAL                 = "普通";

        PET_COMBINE_FIRSTSELECT         = "首先，\n选择主灵兽";
        PET_COMBINE_PLEASESELECT_TARGET = "选择主灵兽";
        PET_COMBINE_PLEASESELECT_MATERIAL = "选择材料灵兽";
        PET_COMBINE_SUCCESS             = "灵兽合成成功！！";
        PET_COMBINE_FAIL                = "遗憾，\n合成失败。\n材料灵兽消失了。";
        // {0} fills the level and {1} the pet name or type.
        PET_COMBINE_SUCCESS_INFO        = "如果合成成功，您会获得1个 {0} 等级 {1} 灵兽。";

        RESULT_LASTSPURT                = "（最后冲刺得分 +{0}）";
        EVOLUTION_ING                   = "进化中。。。";
        EVOLUTION_COMPLETE              = "进化完成！";

        TUTORIAL_TALK_0                 = "这里就是暗黑收藏家住的恐怖森林？\n听说这边有很多金银财宝和魔法陷阱。";
        TUTORIAL_TALK_1                 = "好吧！快跑吧！";
        TUTORIAL_TALK_2                 = "哦！前面有星星！\n一定要吃完一堆星星！ ";
        TUTORIAL_TALK_3                 = "一旦看见星星就全部吃掉，\n会获得bonus！";
        TUTORIAL_TALK_4                 = "我最擅长的是跳跃！\n触屏就会跳跃！跳！";
        TUTORIAL_TALK_5                 = "好啊！跳跃后在空中可以获得道具呢。";
        TUTORIAL_TALK_6                 = "这一次要再跳得高一点？？\n再跳一次！";
        TUTORIAL_TALK_7                 = "等一等！还没结束呢。\n在空中还能跳一次的。\n再点击一次屏幕！快点！";
        TUTORIAL_TALK_8                 = "通过跳跃的方式跳过一个绝壁吧。";
        TUTORIAL_TALK_9                 = "跳跃的时机很重要。\n首先要跳一次吃完前面的星。";
        TUTORIAL_TALK_10                = "我感觉就是现在。\n再跳一次！！";
        TUTORIAL_TALK_11                = "为了闪避怪物要跳一次！";
        TUTORIAL_TALK_12                = "一大堆的怪物？别担心。\n踩这些怪物后会获得得分。";
        TUTORIAL_TALK_13                = "小的山岗？\n要跳跃哦！";
        TUTORIAL_TALK_14                = "冰刺？\n通过跳跃躲闪。";
        TUTORIAL_TALK_15                = "危险的毒云！！\n也要跳跃躲闪。";
        TUTORIAL_TALK_16                = "要注意飞过来的火球。\n也要通过跳跃躲闪。";
        TUTORIAL_TALK_17                = "哇哈哈！\n我跳跃的真不错！";
        TUTORIAL_TALK_18                 = "这样跳跃的话就不用担心了。";
        TUTORIAL_TALK_19                 = "啊！？那个是？";
        TUTORIAL_TALK_20                 = "无敌巨人传说的药水？";
        TUTORIAL_TALK_21                 = "虽然我不相信传说。\n还是喝一下吧。";
        TUTORIAL_TALK_22                = "哦！继续跑啊！";
        TUTORIAL_TALK_23                = "啊？那是什么？\n不知道是什么就得试试看。";
        TUTORIAL_TALK_24                = "原来是生成云桥的魔法道具啊。";
        TUTORIAL_TALK_25                = "要跳跃绝壁的时候会用得到。";
        TUTORIAL_TALK_26                 = "又是什么呀。";
        TUTORIAL_TALK_27                = "噢噢噢噢！";
        TUTORIAL_TALK_28                = "噢噢噢噢噢噢噢噢 ！";
        TUTORIAL_TALK_29                 = "原来如此！！！！";
        TUTORIAL_TALK_30                 = "魔法道具又来了！\n我就喜欢！";
        TUTORIAL_TALK_31                 = "哇！！！！飞呀！";
        TUTORIAL_TALK_32                 = "飞飞飞！";
        TUTORIAL_TALK_33                = "这个道具的效果就是这样啊。";
        TUTORIAL_TALK_34                = "快去获取宝石吧。";
    
        // Holds 26 entries. Indices 0 to 24 cycle through the same five effects in a fixed order,
        // each pass raising the value, and index 25 holds string.Empty. Example: index 7 is the
        // third effect of the second pass, "飞星 70%". The star rate rises by 5 per pass except at
        // the last step, from 80 to 90.
        LEVELUP_INFO                    = new string[]
                                        {
                                            "星磁铁 6秒",
                                            "云桥 6秒",
                                            "飞星 65%",
                                            "无敌巨人 6秒",
                                            "飞天 1.3秒",
                                            "星磁铁 7秒",
                                            "云桥 7秒",
                                            "飞星 70%",
                                            "无敌巨人 7秒",
                                            "飞天 1.6秒",
                                            "星磁铁 8秒",
                                            "云桥 8秒",
                                            "飞星 75%",
                                            "无敌巨人 8秒",
                                            "飞天 1.9秒",
                                            "星磁铁 9秒",
                                            "云桥 9秒",
                                            "飞星 80%",
                                            "无敌巨人 9秒",
                                            "飞天 2.2秒",
                                            "星磁铁 10秒",
                                            "云桥 10秒",
                                            "飞星 90%",
                                            "无敌巨人 10秒",
                                            "飞天 2.5秒",
                                            string.Empty
                                        };

        // Holds 26 names. An index at or beyond Length throws IndexOutOfRangeException.
        PET_NAMES_NORMAL                = new string[] 
                                        {
                                            "蓝史莱姆", 
                                            "绿史莱姆", 
                                            "金史莱姆",
                                            "红飞龙", 
                                            "绿飞龙", 
                                            "黑飞龙",
                                            "神仙企鹅",
                                            "国王企鹅",
                                            "鹰",
                                            "糖果鸟",
                                            "仙八色鸫",
                                            "大雕",
                                            "黑雕",
                                            "白羊驼",
                                            "黑羊驼",
                                            "月熊",
                                            "金斧喙兽",
                                            "黑斧喙兽",
                                            "暹罗猫",
                                            "黑猫",
                                            "虎",
                                            "狗",
                                            "柯基犬",
                                            "棕马",
                                            "黑马",
                                            "马格佩"
                                        };

        // Holds 10 names, so an index valid for the normal array can be out of range here.
        PET_NAMES_RARE                  =  new string[] 
                                        {
                                            "蓝飞龙", 
                                            "白糖企鹅",
                                            "织织",
                                            "白雕",
                                            "小格里芬",
                                            "熊猫",
                                            "糖果猫",
                                            "小白虎",
                                            "糊糊",
                                            "小独角兽"
                                        };

        // Holds 8 names.
        PET_NAMES_SUPERRARE             =  new string[] 
                                        {
                                            "红史莱姆", 
                                            "凤凰",
                                            "棕羊驼",
                                            "北极熊",
                                            "斧喙兽",
                                            "巨嘴鸟",
                                            "松鼠",
                                            "草原大象"
                                        };

        // Holds 7 names, the shortest of the four pet tiers.
        PET_NAMES_LEGEND                =  new string[] 
                                        {
                                            "红宝派力肯", 
                                            "泡泡海马",
                                            "梦幻树袋熊",
                                            "草莓刺猬",
                                            "红熊猫",
                                            "热情野猪",
                                            "斯巴达鲨鱼"
                                        };

        // Each of the five CHAR keys maps to exactly three strings. Reading a key not added here
        // with the indexer throws KeyNotFoundException, while TryGetValue returns false.
        LEVELUP_DECO_CHAR               = new Dictionary<string, string[]>();
        LEVELUP_DECO_CHAR.Add("CHAR1",   new string[]  
                                        {   
                                            "装备了护目镜", 
                                            "装备了热情护目镜", 
                                            "装备了翼护目镜" 
                                        });
        LEVELUP_DECO_CHAR.Add("CHAR2",   new string[]  
                                        {   
                                            "装备了太阳法衣", 
                                            "装备了月亮法衣", 
                                            "装备了星法衣" 
                                        });
        LEVELUP_DECO_CHAR.Add("CHAR3",   new string[]  
                                        {   
                                            "装备了自然束发带", 
                                            "装备了闪电束发带", 
                                            "装备了钻石束发带" 
                                        });
        LEVELUP_DECO_CHAR.Add("CHAR4",   new string[]  
                                        {   
                                            "获得了噬魂发夹", 
                                            "获得了吸血鬼发夹", 
                                            "获得了银河发带" 
                                        });
        LEVELUP_DECO_CHAR.Add("CHAR5",   new string[]  
                                        {   
                                            "装备了寒冷噬魂口罩", 
                                            "装备了黑暗深蓝口罩", 
                                            "装备了热情紫口罩" 
                                        });

        // Uses the five RIDE keys from CHAR_NAMES, three strings each, and adds them in the same
        // out-of-order sequence.
        LEVELUP_DECO_VEHICLE            = new Dictionary<string, string[]>();
        LEVELUP_DECO_VEHICLE.Add("RIDE1", new string[]
                                        {
                                            "腿上装备了泰伦绷带",
                                            "脖子上装备了克雷普尼尔",
                                            "出现了神圣与光环"
                                        });
        LEVELUP_DECO_VEHICLE.Add("RIDE3", new string[]
                                        {
                                            "装备了强壮的金属装甲",
                                            "装备了光亮的黄金装甲",
                                            "装备了红羽毛配饰"
                                        });
        LEVELUP_DECO_VEHICLE.Add("RIDE2", new string[]
                                        {
                                            "在前腿上雕刻了奇特的文身",
                                            "在后肢上雕刻了奇特的文身",
                                            "在蹄上刻印了烈火"
                                        });
        LEVELUP_DECO_VEHICLE.Add("RIDE4", new string[]
                                        {
                                            "装备了猛烈的犬牙",
                                            "获得了酷鬃毛",
                                            "装备了猛烈的犬牙配饰"
                                        });
        LEVELUP_DECO_VEHICLE.Add("RIDE5", new string[]
                                        {
                                            "腿上毛变得柔软",
                                            "胸尾部的毛变得柔软",
                                            "装备了爽快的绑腿"
                                        });

        // Mirrors LEVELUP_DECO_VEHICLE with the same five keys and three strings per key.
        // Switching between the two tables for one key never changes the valid index range.
        LEVELUP_DECO_VEHICLE_EV1        = new Dictionary<string, string[]>();
        LEVELUP_DECO_VEHICLE_EV1.Add("RIDE1", new string[]
                                        {
                                            "装备了猛烈的链式项链",
                                            "装备了无敌的马鞍",
                                            "装备了烈红肩甲"
                                        });
        LEVELUP_DECO_VEHICLE_EV1.Add("RIDE3", new string[]
                                        {
                                            "装备了蓝黄玉胸甲",
                                            "装备了蓝黄玉翼甲",
                                            "装备了蓝黄玉头盔"
                                        });
        LEVELUP_DECO_VEHICLE_EV1.Add("RIDE2", new string[]
                                        {
                                            "装备了黄金翼绑腿",
                                            "装备了光亮的黄金马鞍",
                                            "装备了黄金翼头盔"
                                        });
        LEVELUP_DECO_VEHICLE_EV1.Add("RIDE4", new string[]
                                        {
                                            "装备了黄金踝环",
                                            "装备了黄金马鞍",
                                            "装备了无敌的肩甲"
                                        });
        LEVELUP_DECO_VEHICLE_EV1.Add("RIDE5", new string[]
                                        {
                                            "额头上装备了红宝石",
                                            "装备了舒适的皮马鞍",
                                            "装备了带钟的链式项链"
                                        });
    }
}
