using UnityEngine;

namespace lormevex {
    public class COMM{
        // 접속
        public const string AUTH = "AUTH";
        public const string INIT = "INIT";
        public const string LIFETICK = "LIFETICK";
        public const string START = "START";
        public const string FINISH = "FINISH";
        public const string RUBY_RELAY = "RUBYRELAY";
        
        // 구매
        public const string BUYLIFE = "BUYLIFE";
        public const string BUYCOIN = "BUYCOIN";
        public const string BUYITEM = "BUYITEM";
        public const string BUYLEVELUP = "BUYLEVELUP";
        public const string BUYEVOLUTION = "BUYEVOLUTION";
        public const string ADDPETSLOT = "ADDPETSLOT";
        public const string UNLOCK_CHARACTER = "UNLOCK_CHARACTER";
        public const string UNLOCK_RIDE = "UNLOCK_RIDE";
        public const string UNLOCK_PET = "UNLOCK_PET";
        public const string MESSAGE_BLOCK = "MESSAGE_BLOCK";
        
        // 친구 초대
        public const string INVITEDLIST = "INVITEDLIST";
        public const string INVITEFRIEND = "INVITEFRIEND";
        // 카카오톡 하트 받기
        public const string SENDLIFE = "SENDLIFE";
        public const string LIFEMSGLIST = "LIFEMSGLIST";
        public const string ACCEPTLIFE = "ACCEPTLIFE";
        // 골드 선물
        public const string GIFTGOLDTO = "GIFTGOLDTO";
        public const string ACCEPTGOLD = "ACCEPTGOLD";
        // 시스템 선물
        public const string SYSTEMGIFT = "SYSTEMGIFT";
        // 시스템알럿
        public const string SYSTEMALERT = "SYSTEMALERT";

        public const string OPENREWARDBOX = "OPENREWARDBOX";
        public const string OPENREWARDBOX_MISSION = "OPENREWARDBOX_MISSION";
        public const string OPENREWARDBOX_SOCIAL = "OPENREWARDBOX_SOCIAL";

        public const string REMOVEDATA = "REMOVEDATA";

        public const string PAYMENT = "PAYMENT";
        public const string REFRESHBILLING = "REFRESHBILLING";

        public const string EVENT = "EVENT";
        public const string POST_TO_WEIBO = "POST_TO_WEIBO";

        public const string AGREE = "AGREE";
        public const string COACC = "COACC";
        public const string COLLECTPETPRODUCT = "COLLECTPETPRODUCT";
        public const string COMBINEPET = "COMBINEPET";

        //co game
        public const string COGAMELIST = "COGAMELIST";
        public const string COGAMECREATE = "COGAMECREATE";
        public const string COGAMERESPOND = "COGAMERESPOND";
        public const string COGAMESTART = "COGAMESTART";
        public const string COGAMEFINISH = "COGAMEFINISH";
        public const string COGAMERETRY = "COGAMERETRY";

        public const string COGAMEREQUEST = "COGAMEREQUEST";
        public const string COGAMERESULT = "COGAMERESULT";

        //추가마일리지 메세지
        public const string COGAMEMSGREQ = "COGAMEMSGREQ";


        // 플랫폼 SDK용
        // Kakao
        public const string KAKAO_LOGINCHECK = "kakao_loginCekck";
        public const string KAKAO_LOGIN      = "kakao_login";
        public const string KAKAO_LOGOUT     = "kakao_logout";
        public const string GET_FRIENDLIST   = "get_friendlist";
        public const string SERVER_CHECK     = "server_check";

        // Sina Weibo
        public const string SINAWEIBO_LOGIN = "sinaweibo_login";

    };
    
    public class CKEY{
        // LOGIN
        public const string USERID = "userid";
        public const string KAKAOTOKEN = "kakaotoken";
        public const string CLIENTVERSION = "clientversion";  // 필요없을것같은..?
        public const string FRIENDS = "friends";
        
        // Device Info
        public const string DEVICENAME = "devicename";
        public const string OSINFO = "osinfo";

        public const string MACADDR = "macaddr";
        public const string APPID = "appid";
        public const string DEVICETOKEN = "devicetoken";
        public const string ACCESSTOKEN = "accesstoken";

        // GET INFO
        public const string GAMESERVERURL = "gameserverurl";
        public const string NOTICEMSG = "K001";
        public const string PRICEDATA = "K002";
        public const string GAMEOPTION = "K003"; // NOTICE
        public const string GAMENOTICE = "K004";					// 현재 접속한 게임에 공지할 것이있다면 공지
        public const string EXECARGS = "K007";					// 플레이시 실행되는 프로젝트의 아규먼트
        public const string HIGHSCORE = "K011";                    // 현재까지 최고스코어(계정단위 최고스코어와 동기)
        public const string LIFE = "K012";
        public const string NEXTLIFETIME = "K013";                    // UNIX TIME STAMP 다음 하트 발급시간
        public const string EXP = "K014";
        public const string LEVEL = "K015";
        public const string MONEY = "K016"; // 루비
        public const string GOLD = "K017";

        public const string RECENTSCORE = "K019";                    // 최근 게임 스코어(랭킹과는 상관 없음)
        public const string BUYITEM = "K020";          // 구입한 아이템(이종명)(배열)
        public const string PLAYITEM = "K021";            // 플레이시 사용할 아이템(이종명)(배열)
        // 선물하기를 위한 암호화 시그니처
        public const string S_KEY = "K022";            // (필수) 32자리 CBC모드 보안값. USER의 비밀번호
        public const string S_CODE = "K023";            // 클라이언트에서 생성하고, 서버에서 보안코드로 생성한 고유한 값. 서버에서 1회만 적용가능.

        public const string PLAYSCORE = "K024";                    // CLIENT    (NOT USED) PLAY가 끝나면 클라이언트의 수치를 전송, SERVER에서는 HIGHSCORE, EXP값을 비교하고 ACK응답을 보냄 (최고점수를 계정에 저장해야하니까)
        public const string PLAYMONEY = "K025";                    // CLIENT    코인
        public const string RANDOM = "K026";                    // CLIENT    게임에 따라 변동된 랜덤값을 제공하고 서버에서 재계산여부
        public const string LEVELBONUS = "K027";                    // SERVER    레벨보너스. 플레이 시작 인사치

        public const string LIFECOUNT = "K031";        // 소지하고있는 하트수
        public const string COINCOUNT = "K032";        // 소지하고있는 코인수

        public const string IDLIST = "K034";      
        public const string COUPONURL = "K035";        // 쿠폰 사용시 동적 페이지 주소 넘겨줌. 
        public const string GIFTGOLD = "K035";			// (삭제예정)

        public const string GOLDGIFTLIST = "K036";			// 선물받은 골드 목록 리스트
        public const string GOLDGIFTCODE = "K037";			// 선물받은 골드 코드

        public const string SYSTEMGIFTLIST = "K038";		// 시스템 선물받은 아이템 리스트
        public const string SYSTEMGIFTCODE = "K039";		// 시스템 선물받은 아이템 코드

        public const string FRIENDID = "K042"; 			// 친구 ID(유니코드)
        public const string MSGCODE = "K043"; 			// 메세지가 저장되어있는 위치

        public const string NEXTSENDLIFETIME = "K045";	// 다음에 하트선물을 보낼 수 있는 시간값?

        public const string PLAYRESULT = "K046";			// 플레이 게임결과?
        public const string RESETLEFTTIME = "K047";		// 옆나라용
        public const string EVENTDATAS = "K048"; // 이벤트데이터들. 현재는 리뷰용인가?

        public const string FRDATAS   = "K050"; // 친구데이터를 쓰려면...

        public const string MESSAGECOUNT = "K060"; 		// 메세지 갯수(문자열)
        public const string MESSAGES = "K061"; 			// 메세지(U+FFF9'타입|중첩자|대상의등록자넘버|대상의표시아이디|상대의표시아이디|상대의등록자넘버|보낸시간|현재시간|중첩값1...중첩값n￹' x 개수만큼 반복. 문자열)
        // TYPE: 1) 하트선물
        //|중첩값|값이 없을수 있다. 값이 없는 경우는 골드선물 경우이며 값이 있는경우는 하트선물인 경우 사용한다.
        //2) 골드선물
        //|중첩값|값이 없을수 있다. 값이 없는 경우는 골드선물 경우이며 값이 있는경우는 하트선물인 경우 사용한다. 
        //3)시스템발송 이벤트
        //|중첩값1 : 서버에서 내려오는 이벤트 ID|중첩값2 : 이벤트에 발송한 아이템1 (아래 문서 참고) 
        //|중첩값3 : 이벤트에 발송한 아이템2 (아래문서 첨조) 
        //|중첩값4 : 장수(대상의표시아이디가 "EVENT_VIDEO"일 경우만 반드시 넘어온다.)
        //|중첩값5 : 이벤트간 이벤트 종류를 설정( EVENT_VIDEO/EVENT_WEIBO/EVENT_REVIEW MG또는 EVENT_INVITE) 하여
        //받기버튼에 대한 다른 기능을 수행할 수 있도록. Default:없음 (상대의 표시아이디가 "EVENT“인 경우 무조건 포함)
        //4)삭제 예정이벤트 -(리뷰창구)
        //|중첩값: 없음
        //5)삭제 예정이벤트 - 사용자 입력 메세지 요걸 쓸겁니까...(오른쪽 리매치고)
        //|중첩값1: 깃발
        //|중첩값2: Draft(보류문서)
        public const string MSGTEXT = "K062";
        public const string INVITEDCOUNT = "K063"; 		// 참여를 확정지은 수
        public const string INVITEREWARD = "K064"; 		// 초대보상. 2bit real
        public const string WINNING = "K065"; 			// 하트선물 받았으나 이어하기에서 실패한 하트

        public const string INVITEPOPUPTEXT = "K066"; 	// 200000(초대유저) 100000(초대받는자) [] 골드라는 형태로 넘어옴

        public const string RCMCLIENTVER = "K070"; 		// 권장 클라이언트 버전
        public const string RCMCLIENTMSG = "K071"; 		// 버전에 대한메세지 Default:ProductionVersion:1.0
                                       
        // C2: 기록 초기화 잔여 시간
        // C3: 말풍선 출력 여부(Default : On)
        public const string RESETRECORDMSG = "K072";		// {C[일수 ]카운트다운 | 여부}날에(ex 5 : 하루에 5번 초기화할 수 있음)
        public const string LASTWEEKSCORE = "K073";		// 옆나라용
                                       
        public const string CHECKPLAY = "K084";			// 부정 플레이 체크용
        public const string BADPLAY = "K085";				// 부정 플레이어
         
        public const string KAKAOMSGCNT = "K099"; 			// 하루에 받을수있는 남은 카카오하트선물 초대 제한수
        public const string PREMIUMLIFECNT = "K100"; 		// 현재 이미 충전된 프리미엄 하트

        public const string NOTIFY_MSGLIST = "K200";		// 1:193 NOTIFY 된 메세지의 리스트
        public const string CHANGED_LIFE = "K201";		// 1:199 CHANGED 라이프 개수
        public const string CHANGED_EXP = "K202";		// 1:199 CHANGED 캐릭 경험치
        public const string CHANGED_MONEY = "K203";		// 1:199 CHANGED 루비
        public const string CHANGED_GOLD = "K204";		// 1:199 CHANGED 코인

        public const string SIGNEDDATA    = "K501"; 			// 사인된 데이터
        public const string SIGNATURE    = "K502"; 				// 서명
        public const string OK_ORDERIDLIST    = "K503"; 		// 승인완료되고 클라이언트에서 갱신할 목록
        public const string FAILED_PAYMENTDATA = "K504";		// 적합하지 않아서 실패한 StorePaymentData목록

        public const string TRANSACTIONDATA = "K505";			// 공급자 : 원본 운영정보
        public const string TRANSACTIONID = "K506";				// transaction id
        public const string TRANSACTIONRESULT = "K507";		// 결제 결과

        public const string AGREED = "K510";				// reg id 구글 푸시 arr에 받은 arr
        public const string COACC = "K511";					// co account

        public const string COGAMETODAYINFO = "K530";		// 코게임결과
        public const string COGAMEDATALIST = "K531";		// 코게임 결과 리스트

        public const string COGAMEID = "K532";				// 결과 아이디
        public const string COGAMEDATA = "K533";			// 결과 데이터 

        public const string COGAMEREQCOUNT = "K535";		// 코게임 요청 보낸 수

        // event
        public const string EVTCODE = "K901";				// 이벤트 코드(Plain Text)
        public const string EVTVALUE = "K902";				// 이벤트 값(Plain Text)
        public const string EVTRESULT = "K903";			// 이벤트 결과 EVT_RESULT(Plain Text)
        public const string EVTREWARD = "K904";			// Array(rewardcode, itemid, value, itemlevel, itemvalue)(JSon

        public const string EVENTMODE = "K910";			// 반복 / 비반복 / 1회 (반복 / 비반복)
        public const string EVENTPOPUP = "K911";			// 팝업 호출 방식
        public const string EVENTID = "K912";				// 이벤트 ID
    };

    public class ERR{
        public const int UNKNOWN = -1;
        public const int MESSAGE = 9000;

        // 모든 통신관련 에러
        public const int ERR_MAINTENANCE           = 99;             // 서버 점검.
        public const int AUTH_ERROR                = 100; // JSON MALFORMED
        public const int WRONG_REQUEST             = 101; // WORONG REQUEST 잘못된 요청
        public const int AUTHCHECK_ERROR           = 102; // 인증에러
        public const int SERVER_UPDATED            = 103; //게임 서버 갱신상 접속 끊기
        public const int LOW_CLIENTVERSION         = 104; //버전에러.
        public const int CONNECT_ERROR             = 105; // 기타서버 접속 연락
        public const int WRONG_UID                 = 106;  // 클라이언트 로컬 저장 데이터 문제
        public const int WRONG_COMMAND             = 107; // 잘못된 커맨드 요청
        public const int INTERNAL_ERROR            = 108;  // 서버 내부자체 에러
        public const int INIT_ERROR                = 109;  // 초기화 이후 AUTHCHECK에 대한 문제사항
        public const int KAKAOAUTH_ERROR           = 110;       // 카카오 서버에서 발급하는토큰이 유효하지 않음.
        public const int WEMADEAUTH_ERROR          = 111;      // 퍼블리셔 인증 문제.
        public const int VALVOTO_BLOCKEDUSER        = 112;       // 퍼블리셔에서 차단당한 계정
        // 게임 업데이트 에러
        public const int GAMELOCK_ERROR            = 140;       // 어뷰징으로 인한 계정 강제동결 처
        // 결제관련 관련 에러
        public const int PAYMENT_VERIFY_ERROR      = 151;       // 서버에서 결제정보체크에러
        public const int PAYMENT_UPDATE_ERROR      = 152;       // 서버에서 유료화 컨텐츠 제공 에러

        public const int SIGNATURE_ERROR           = 160;       // 사인 에러
        public const int RESTRICT_ACCOUNT          = 170;		// 악성계정

        public const int UPDATE_ERROR              = 600;       // 게임 상태 업데이트
        public const int UPDATE_ERROR_SENDGOLDGIFT = 601;       // 게임상태 업데이트 - 선물보내는것만 로컬데이터상 문제가 없더라도 제한것. 충동연타에 대한 방지

        // 게임
        public const int GAME_ERROR                = 700;       // 게임 요청을 받았으나 에러
        public const int LIFE_ERROR                = 720;       // 충분한 하트를 보유하지 않음
        public const int ITEMID_ERROR              = 721;       // 구매요청아이템코드오류
        public const int LIFECOUNT_ERROR           = 722;       // 하트아이템번호오류
        public const int COINCOUNT_ERROR           = 723;       // 코인아이템번호오류
        public const int ITEMLEVEL_ERROR           = 725;       // 아이템 레벨오류
        public const int NOT_ENOUGH_MONEY_ERROR    = 731;       // 루비부족
        public const int NOT_ENOUGH_GOLD_ERROR     = 732;       // 코인부족의

        // 라이프, 골드 선물
        public const int LIFESENDTIME_ERROR        = 750;       // 하트선물보낼수있는시간오류
        public const int LIFEMSGCODE_ERROR         = 751;       // 하트선물수령정보가존재하지않습니다
        public const int WINSENDLIFEMSG_ERROR      = 752;       // 초대하기통한하트선물도중하트선물보내기(이어하기)를실패함
        public const int GOLDGIFTCODE_ERROR        = 760;       // 골드선물수령정보가존재하지않습니다
        public const int SENDGOLDGIFT_ERROR        = 761;       // 골드선물보내기평생무제한어뷰징금지

        // 친구초대
        public const int INVITE_ERROR              = 780;       // 친구초대된ID가존재하지않또는다초대수령완료한계정

        // 이벤트
        public const int EVENT_ERROR               = 790;       // 이벤트 코드 오류입니다. Unknown

        // COGAME
        public const int COGAME_ERROR              = 795;       // 코게임 에러

        public const int COGAMETIME_ERROR          = 796;       // 코게임 하루 횟수 초과

        // 결제 오류
        public const int PAYMENTERR_WRONGPACKAGENAME      = 5001;    // 구글 패키지 네임 문제 
        public const int PAYMENTERR_WRONGPURCHASESTATE    = 5002;    // 결제 실패
        public const int PAYMENTERR_WRONGPRODUCTID        = 5003;    // 제품이름 넘어온게 문제가 있음
        public const int PAYMENTERR_ORDERIDDUPLICATED     = 5004;    // 주문번호 중복확인
        public const int PAYMENTERR_ADDLOG                = 5005;    // 로그 추가 에러
        public const int PAYMENTERR_UPDATEGOLD            = 5006;    // 골드갱신처리에러
        public const int PAYMENTERR_COMPLETE              = 5007;    // 주문단위 토큰 갱신 에러
        public const int PAYMENTERR_WRONGPURCHASETIME     = 5008;    // 잘못된 시간(서버와 디바이스시간의 오차가 있음)
        public const int PAYMENTERR_GIFTGOLD              = 5009;    // 골드 지급 오류
        public const int PAYMENTERR_CANCELEDPURCHASESTATE = 5010;    // 결제 취소 된건
        public const int PAYMENTERR_REFUNDEDPURCHASESTATE = 5011;    // 결제 환불
        public const int PAYMENTERR_DOUBLECANCELED        = 5012;    // 결제 2건에 대한 환불
        public const int PAYMENTERR_SUSPICIOUSBADUSER     = 5013;    // 불량 사용자
                                                
        public const int ERRLEVEL_1                = 6001;       // 공지
        public const int ERRLEVEL_2                = 6002;
        public const int ERRLEVEL_3                = 6003;
        public const int ERRLEVEL_4                = 6004;
        public const int ERRLEVEL_5                = 6005;
        public const int ERRLEVEL_6                = 6006;
        public const int ERRLEVEL_NOTICE           = 6006;
                                                
        public const int BADPLAY                   = 6600;            // 게임 제한 에러?

        // 클라이언트 정의
        public const int EMPTY_DATA                = 10000;     // 통신 요청에 데이터 X
        public const int REQUEST_TIMEOUT           = 10001;     // 요청 타임아웃
        public const int MISSMATCH_SECURYTY        = 10002;     // 세션값 불일치
        public const int TOO_MANY_REQUEST          = 10003;     // 과도한 네트웍 리퀘스트
        public const int DISCONNECT                = 10004;     // 타 기기 로그인 
        public const int KAKAO_INIT_ERR            = 10005;     // 카카오 초기화 문제
    };
    
    public class EVENTCODE {
        public const string EVT_REVIEW = "EVT_REVIEW";
        public const string EVT_INVITE = "EVT_INVITE";

        public static bool checkEventStr(string str) {
            return (str == EVT_INVITE || str == EVT_REVIEW);
        }
    };
}
