/*
 * Sends commands to a server as HTTP form posts, one at a time, from a queue drained by a
 * coroutine. Each post carries a sequence number, a keyed SHA hash of the JSON body and the body
 * itself. The reply is optionally split into a hash and JSON, checked against the hash, then
 * deserialized into the type named by its cmd field and handed to the caller's callback. Every
 * failure goes out through onServerReqError. The queue, the READY/BUSY state and seqIndex are
 * shared across requests, and Awake must run before request because it creates the queue.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx.Json;



public class  LormevexServerConnecter : MonoBehaviour
{
		public ServerRequestError onServerReqError;
		public	float severTimeOutDelay = 10;
		/// <summary>
		/// Set by Awake; the getter logs an error when it is still null but returns it anyway.
		/// </summary>
		private static LormevexServerConnecter _instance = null;
		public static LormevexServerConnecter instance
		{
				get
				{
						if( _instance == null )
						{
								lormevex.GUIDebug.LogError("LormevexServerConnecter is null"); 
						}
						return _instance;
				}
		}
		/// <summary>
		/// Posted with every request, raised by one after each accepted reply and reset to 1 after
		/// an AUTH reply; it starts at 0 until seqInit runs.
		/// </summary>
		private int seqIndex ;
		public void seqInit() 
		{
				seqIndex = 1;
		}
		
		public delegate void ServerRequestError(string cmd, string msg, int errCode, int errLv);
		
		/// <summary>
		/// FIFO of pending requests; index 0 is sent next and retries are put back at the front.
		/// </summary>
		private List<RequestObject> requestList;
		
		/// <summary>
		/// When true, replies must look like "hash|json" and the hash is verified.
		/// </summary>
		public bool isCheckHash = false;
				 
		 private enum CONNECTER_STATE
		 {
		 		 READY, 
		 		 BUSY
		 }
		 
		 /// <summary>
		 /// Defaults to READY, the first enum value; while BUSY, nextRequest leaves the queue
		 /// alone.
		 /// </summary>
		 private CONNECTER_STATE state;
		 
		private void Awake() 
		{
			if( requestList == null )
			{
					requestList = new List<RequestObject>();
			}

			_instance = this;
		}

		#region always call function
		/// <summary>
		/// Without an explicit timeout these use severTimeOutDelay; the overloads below also fix
		/// retries at 1, which means a single attempt.
		/// </summary>
		public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, int retry)
		{	
			request( _cmd, serverURL, data, reqComplete, severTimeOutDelay, retry, string.Empty);
		}
		
		public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, float timeout, int retry)
		{	
			request( _cmd, serverURL, data, reqComplete, timeout, retry, string.Empty);
		}
		
		public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, string args, int retry )
		{
			request( _cmd, serverURL, data, reqComplete, severTimeOutDelay, retry, args );
		}
		#endregion
		
		#region old
		
		public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete	)
		{	
			request( _cmd, serverURL, data, reqComplete, severTimeOutDelay, 1, string.Empty );
		}
		
		public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, float timeout)
		{	
			request( _cmd, serverURL, data, reqComplete, timeout, 1, string.Empty);
		}
		
		public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, string args)
		{
			request( _cmd, serverURL, data, reqComplete, severTimeOutDelay, 1, args );
		}
		#endregion
		
		public void request(string _cmd, string serverURL, object data, RequestComplete reqComplete, float timeout, int retryN, string args)
		{
			RequestObject req = new RequestObject(_cmd, serverURL, data, reqComplete);
			req.timeOut = timeout;
			req.retryN = retryN;
			// Null or empty args leave arg as string.Empty.
			if( args != null && args != string.Empty)
				req.arg = args;	
			
			lormevex.GUIDebug.Log(_cmd +"  "+serverURL);
			requestList.Add( req );
			
			nextRequest();
		}
		


		/// <summary>
		/// Starts the head of the queue unless a request is in flight, so requests never overlap.
		/// </summary>
		private void nextRequest()
		{
			if( state == CONNECTER_STATE.BUSY )
			{
					return;
			}
			
			if( requestList.Count <= 0 )
			{
					return;	
			}
			
			RequestObject	obj = requestList[0];
				requestList.Remove(obj);
			
			StartCoroutine(_request(obj));
		}
		
		private IEnumerator _request(RequestObject reqObj)
		{	
				if( state == CONNECTER_STATE.BUSY ) 
				{
						yield break;
				}

		
				if( Application.internetReachability == NetworkReachability.NotReachable )
				{
						// State is still READY here, so the queue can continue at once.
						ServerError(reqObj.cmd, 10004 );
						nextRequest();
					  yield break;
				}

				
				WWWForm	form = new WWWForm();
				 
				form.AddField("seq", seqIndex);
				
				// The hash covers exactly the serialized string that is posted as data.
				string jsonStr = JsonWriter.Serialize(reqObj.data);
				
				form.AddField("hash", getShaStrToS(jsonStr) );
				form.AddField("data", jsonStr);
				lormevex.GUIDebug.Log ("cmd : " +reqObj.cmd +"data:\t" + jsonStr);
				float temTimer = 0 ;
				WWW	www = new WWW(reqObj.url, form );
				lormevex.GUIDebug.Log ("url : " +reqObj.url);
				// Set after the WWW is created; later request calls only enqueue until the READY
				// reset below.
				state = CONNECTER_STATE.BUSY;
				// The timer counts 0.3 s steps, not wall time: with a 10 s timeout, 33 steps reach
				// 9.9 and the 34th reaches 10.2, so it gives up after about 10.2 s.
				while(!www.isDone && www.error == null && temTimer < reqObj.timeOut)
				{
						temTimer += 0.3f;
						yield return new WaitForSeconds(0.3f);	
				}
				
				if (temTimer >= reqObj.timeOut) 
				{
						lormevex.GUIDebug.Log("TIMEOUT");
						www.Dispose();

						// retryN counts attempts: 3 gives two retries, while 1 drops to 0 and
						// reports REQUEST_TIMEOUT.
						reqObj.retryN--;
						if( reqObj.retryN > 0 )
						{
								lormevex.GUIDebug.Log("TIMEOUT_Retry");
								// A retried request goes ahead of newer ones; the READY reset
								// below then resends it.
								requestList.Insert(0, reqObj);
						}
						else
						{
								lormevex.GUIDebug.Log("requestTimeOut_ERR");
								ServerError(reqObj.cmd, lormevex.ERR.REQUEST_TIMEOUT );
						}
				} 
				else if (www.error !=null)
				{
					lormevex.GUIDebug.Log(www.url + "  "+ www.error);
					// Transport errors are reported as 10001 and are not retried.
					ServerError(reqObj.cmd, 10001 );
					lormevex.GUIDebug.Log(www.error);
				}
				else 
				if(www.isDone)
				{
					string hashStr = string.Empty;

					string jStr = null;
					
					if( isCheckHash )
					{
						lormevex.GUIDebug.Log("DONE2");
						// Splits at the first '|': "ab|{...}" gives hash "ab" and body "{...}".
						int splitIndex = www.text.IndexOf('|'); //有hash碼再剖析
						
						if( splitIndex == -1)
						{
								lormevex.GUIDebug.Log("data Err");
								ServerError(reqObj.cmd, 10002);
								www.Dispose();
								// This early exit must repeat the cleanup below, or the connecter
								// would stay BUSY and the queue would stall.
								state = CONNECTER_STATE.READY;
								nextRequest();
								yield break;
						}
						
						hashStr = www.text.Substring(0, splitIndex );
						jStr = www.text.Substring(splitIndex+1 );
						
						lormevex.GUIDebug.Log(hashStr+"   "+jStr);
					}
					else
					{
						jStr = www.text;
					}
				
					
					// Reads only cmd, to decide which concrete type to deserialize into.
					BaseJsonObj jObj = JsonReader.Deserialize<BaseJsonObj>( jStr  );
					
					// A reply without cmd, or with a hash part of "ERROR", is read as a ToC_ERROR
					// carrying its own code and message.
					if( jObj.cmd == null || hashStr == "ERROR")
					{
							ToC_ERROR err =JsonReader.Deserialize<ToC_ERROR>(jStr);	
						
							ServerError(err.cmd, int.Parse(err.errAct), err.errMsg );
					}
					else
					if( isCheckHash && getShaStrToC(jStr) != hashStr )
					{
							ServerError(reqObj.cmd, lormevex.ERR.MISSMATCH_SECURYTY);
							
					}
					else
					if( Type.GetType( jObj.cmd ) == null )
					{
							ServerError(reqObj.cmd, 10002);
					}
					else
					{
							seqIndex++;
							if (reqObj.cmd == "AUTH")
							{
									// The increment above is overridden, so the next request after
									// AUTH posts seq 1.
									seqInit();		
							}
							
							Type type = Type.GetType( jObj.cmd );
							
							object bData = JsonReader.Deserialize( jStr, type);		
							
							// Packet types inherit the caller's arg, so the callback can tell
							// requests with the same cmd apart.
							if( type.IsSubclassOf( Type.GetType("ToC_PACKETBASE") ) )
							{
								ToC_PACKETBASE	pb = (ToC_PACKETBASE)bData;
								
									pb.arg = reqObj.arg;
							}
							
							if( reqObj.onReqComplete != null )
							{
									reqObj.onReqComplete( reqObj.cmd, bData);
							}		
					}	
				}
				
				// Runs after every branch that reaches here, including timeouts, so the connecter
				// returns to READY and pulls the next request.
				www.Dispose();
				state = CONNECTER_STATE.READY;
				nextRequest();
		}

		/// <summary>
		/// The message comes from the server; only the error level is looked up in msgDic, and it
		/// stays 0 for unknown codes.
		/// </summary>
		private void ServerError(string cmd, int errCode, string _msg )
		{
			string msg = _msg;
			int errLv = 0;
			
			if( lormevex.ErrorMsgString.msgDic.ContainsKey(errCode)  )
			{
				
					errLv = lormevex.ErrorMsgString.msgDic[errCode].errlevel;
				
			}
			ServerError(cmd, msg, errCode, errLv);
		}
		
		/// <summary>
		/// Both the message and the level come from msgDic; an unknown code gives an empty message
		/// and level 0.
		/// </summary>
		private void ServerError(string cmd, int errCode )
		{
			string msg = string.Empty;
			int errLv = 0;
			
			if( lormevex.ErrorMsgString.msgDic.ContainsKey(errCode)  )
			{
				msg =  lormevex.ErrorMsgString.msgDic[errCode].msg;
				errLv = lormevex.ErrorMsgString.msgDic[errCode].errlevel;
				
			}
				ServerError(cmd, msg,errCode, errLv);
		}
		#region pipline
		
		private void ServerError(string cmd, string msg )
		{
				ServerError(cmd, msg, -1, 0);
		}
		

		
		/// <summary>
		/// All overloads end here, and the delegate is called only if it has a subscriber.
		/// </summary>
		private void ServerError(string cmd, string msg, int errCode, int errLevel  )
		{
				lormevex.GUIDebug.Log("------"+msg);
				if( onServerReqError != null)
				{
					onServerReqError(cmd, msg, errCode, errLevel);
				}
		}
		#endregion
		/// <summary>
		/// Turns "a=1&amp;b=2" into {a:1, b:2}; an empty string gives null.
		/// </summary>
		private Dictionary<string, string>dataParser(string dataStr)
		{
				lormevex.GUIDebug.Log("dataParser  "+dataStr);
			if( dataStr == string.Empty)
			{				
					return null;				
			}
			
			Dictionary<string, string> d =  new Dictionary<string, string>();
			
			string[] dataA = dataStr.Split('&');
			foreach( string s in dataA)
			{
				string[]s2 = s.Split('=');
				d.Add(s2[0], s2[1]);
			}
			
			return d;
		}

		
		#region shastr
		
		private string getShaStrToC( string str )
		{
				return getShaStr( str, "<TO_CLIENT_HASH_KEY>" );
		}
		
		private string getShaStrToS( string str )
		{
				return getShaStr( str, "<TO_SERVER_HASH_KEY>" );
		}

		
		/// <summary>
		/// The key is prepended to the text before hashing.
		/// </summary>
		private string getShaStr( string str , string pwd)
		{
				 return SecurityData.SHAstring( pwd+str );
		}
		#endregion

}

/// <summary>
/// One queued call; retryN and timeOut are set by request after construction.
/// </summary>
public class RequestObject
{
		public string url = string.Empty;
	 	public float timeOut = 10;
		public string cmd = string.Empty;
		public string arg = string.Empty;
	
		public int retryN = 1;
		public object data ;

		public RequestComplete onReqComplete ;
		 
		public RequestObject( string _cmd, string _url, object _data, RequestComplete reqComplete )
		{
				cmd = _cmd;
				url = _url;
				data = _data;
				onReqComplete = reqComplete;
		}
}

public class BaseJsonObj{
	public string cmd;
}



public class iphoneJsonData
{
		public string jsonStr ;
		public string arg ;
}
