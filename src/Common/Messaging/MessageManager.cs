/*
 * Keeps the client's copy of the server's messages by id and turns server replies into New,
 * Updated and Deleted MessageEvents on the dispatcher. Message lists arrive through
 * RequestCallback or ProcessMessageArray. Each entry is skipped if its id was removed earlier,
 * added as a new Message, or merged into the existing one. Marking messages read and acknowledging
 * friend messages each send a PROCESS_MESSAGE request and keep state until the reply comes:
 * ProcessMessages keeps the ids and a completion action, and SendFriendMessageAcks keeps a busy
 * flag. Either Initialize adds the MessageEvent listener, which Uninitialize removes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Common.ObjectManager;
using Common.Util;
using Common.EventManagement;


namespace Common.Messaging
{
	public partial class MessageManager : ObjectWithDispatcher
	{
		/// <summary>
		/// Set while a friend-message acknowledgement awaits its reply; SendFriendMessageAcks does
		/// nothing while it is true, and ProcessMessageCallback clears it.
		/// </summary>
		private bool isRequestCallbackAvailable = false;
		/// <summary>
		/// All known messages by id; SaveMessages adds entries and only RemoveMessage drops them.
		/// </summary>
		private Dictionary<int, Message> messages;
		/// <summary>
		/// Ids sent in the pending mark-read request, read back by HandleProcessMessageCallback;
		/// null when none is pending.
		/// </summary>
		private int[] requestIds;
		
		/// <summary>
		/// Completion action of the latest ProcessMessages call, run once and then cleared.
		/// </summary>
		private Action requestProcessesCompleted;
		
		/// <summary>Runs once the message list RequestMessages asked for is taken.</summary>
		private Action messagesTaken;
		
		/// <summary>
		/// Ids removed locally, so a later server list that still holds them does not bring them
		/// back.
		/// </summary>
		private HashSet<int> deletedMessageIds;
		
		public MessageManager()
		{
			messages = new Dictionary<int, Message>();
			deletedMessageIds = new HashSet<int>();
		}
		
		public void Initialize()
		{
			Dispatcher.AddListener<MessageEvent>(OnMessageRequestProcessed);
			RequestMessages();
		}
		
		/// <summary>
		/// Takes the message list from parameters directly instead of sending GET_MESSAGE_LIST.
		/// </summary>
		public void Initialize(JObject parameters)
		{
			Dispatcher.AddListener<MessageEvent>(OnMessageRequestProcessed);
			RequestCallback(parameters);
		}
		
		/// <summary>Asks the server for the message list; then runs once the list is taken.</summary>
		public void RequestMessages(Action then = null)
		{
			// Only one follow-up is kept: a second call before the reply replaces the first
			// action.
			messagesTaken = then;
			Server.GameServer.Send(RequestHelper.Message.GET_MESSAGE_LIST, null, RequestCallback);
		}
		
		private void RequestCallback(JObject response)
		{
			// Value<JArray> gives null when the key is missing, which ProcessMessageArray treats
			// like an empty list.
			ProcessMessageArray(response.Value<JArray>(RequestHelper.Message.Param.MESSAGE_LIST));
			ObjectUtil.ExecuteIfNotNull(messagesTaken);
			// Cleared after running so a later reply, such as one through Initialize(parameters),
			// does not run it again.
			messagesTaken = null;
		}
		
		public void ProcessMessageArray(JArray args)
		{
			// A null or empty list changes nothing and raises no event.
			if (args != null && args.Count > 0)
			{
				SaveMessages(args);
			}
		}
		
		private void SaveMessages(JArray args)
		{
			List<MessageData> msgDatas = args.ToObject<List<MessageData>>(JSONUtil.Settings);
			
			foreach (MessageData msgData in msgDatas)
			{
				if (deletedMessageIds.Contains(msgData.id))
				{
					Logger.Log(string.Format("Received deleted message {0} - ignoring it.", msgData.id), LoggerCategory.NO_CATEGORY);
					continue;
				}
				
				Message tm;
				// first is true for an unknown id; otherwise tm holds the existing message.
				bool first = !messages.TryGetValue(msgData.id, out tm);
				if (first)
				{
					// Example: a list with ids 5 and 7 where only 5 is known adds 7 with a New
					// event and passes 5 to UpdateMessage.
					messages[msgData.id] = new Message(msgData, this);
					
					Dispatcher.Dispatch(new MessageEvent(MessageEventType.New, messages[msgData.id]));
				}
				else
				{
					UpdateMessage(tm, msgData);
				}
			}
		}
		
		public void UpdateMessage(Message pMsg, MessageData msg)
		{
			// Updated is raised only when Initialize returns true.
			if (pMsg.Initialize(msg))
			{
				Dispatcher.Dispatch(new MessageEvent(MessageEventType.Updated, pMsg));
			}
		}
		
		public Dictionary<int, Message> GetMessages()
		{
			// Returns the live dictionary rather than a copy, so changes made by callers affect
			// this manager.
			return messages;
		}
		
		/// <summary>
		/// Keeps only messages for which MessageUtil.IsMessageHidden returns true, drops those
		/// whose type is in ignore, and sorts the rest; with no arguments no type is dropped.
		/// </summary>
		public List<Message> GetMessagesByType(params MessageUtil.MessageType[] ignore)
		{
			List<Message> result = new List<Message>();
			
			foreach (Message msg in messages.Values)
			{
				if (MessageUtil.IsMessageHidden(msg))
				{
					if (IgnoreMsg(ignore, msg))
					{
						continue;
					}
					
					result.Add(msg);
				}
			}
			
			MessageUtil.SortMessages(ref result);
			return result;
		}
		
		/// <summary>
		/// The listed messages with an attachment still to be granted.
		/// </summary>
		public List<Message> GetProcessableMessages()
		{
			List<Message> result = new List<Message>();
			
			foreach (Message msg in GetMessagesByType())
			{
				// Takes messages still in the Default state that have at least one attachment
				// whose IsExpired returns true.
				if (msg.GetState() == MessageState.Default && msg.GetAttachments().Exists(attach => attach.IsExpired()))
				{
					result.Add(msg);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Claims every processable message at once: its loot into the inventory without a pickup
		/// screen for each, its other attachments through their own classes.
		/// </summary>
		public void ProcessAll()
		{
			foreach (Message msg in GetProcessableMessages())
			{
				msg.RequestPickup(true);
			}
		}
		
		private bool IgnoreMsg(MessageUtil.MessageType[] types, Message msg)
		{
			// Linear scan; an empty types array ignores nothing.
			foreach (MessageUtil.MessageType type in types)
			{
				if (type == msg.GetMessageType())
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Hands the messages to their handler now (a screen that shows them, or a badge).
		/// </summary>
		public void AddMessageHandler(List<Message> messages, Action<List<Message>> handler)
		{
			handler(messages);
		}

		public List<Message> GetFriendMessages()
		{
			return GetMessagesByType(MessageUtil.MessageType.FriendRequest, MessageUtil.MessageType.FriendDeleted, MessageUtil.MessageType.FriendRequestAccepted);
		}
		
		public void SendFriendMessageAcks()
		{
			// Skips the whole call while an earlier acknowledgement is unanswered, so the same
			// messages are not sent again before the reply.
			if (!isRequestCallbackAvailable)
			{
				List<Message> notificationMessages = GetFriendMessages();
				if (notificationMessages.Count > 0)
				{
					List<int> ids = new List<int>();
					
					for (int counter = 0; counter < notificationMessages.Count; counter++)
					{
						// Only messages in the Default state are begun and sent.
						if (notificationMessages[counter].GetState() == MessageState.Default)
						{
							messages[ notificationMessages[counter].GetId() ].BeginProcess();
							ids.Add(notificationMessages[counter].GetId());
						}
					}
					
					// When no friend message is in the Default state, no request goes out and the
					// flag stays false.
					if (ids.Count > 0)
					{
						isRequestCallbackAvailable = true;
						
						JObject param = new JObject();
						param[RequestHelper.Message.Param.MESSAGE_IDS] = new JArray(ids.ToArray());
						Server.GameServer.Send(RequestHelper.Message.PROCESS_MESSAGE, param, ProcessMessageCallback);
					}
				}
				
			}
		}
		
		private void ProcessMessageCallback(JObject response)
		{
			Logger.Log("MsgData : " + response.ToString(), LoggerCategory.NO_CATEGORY);
			JToken errorResponse;
			// Errors are only logged; the flag is reset either way so a later call can send again.
			if (response.TryGetValue(RequestHelper.Message.ERROR, out errorResponse))
			{
				HandleError((JArray)errorResponse);
			}
			
			isRequestCallbackAvailable = false;
		}

		/// <summary>
		/// Logs each error the server returned for the acknowledged messages.
		/// </summary>
		private void HandleError(JArray errors)
		{
			foreach (JToken error in errors)
			{
				Logger.LogWarning("Message processing failed: " + error.ToString(), LoggerCategory.NO_CATEGORY);
			}
		}
		
		public void ProcessMessages(List<Message> messages, Action processCompleted = null)
		{
			// Collects the ids in list order and hands them to the id-based overload.
			int listCount = messages.Count;
			int[] requestIds = new int[listCount];
			for (int counter = 0; counter < listCount; counter++)
			{
				int id = messages[counter].GetId();
				requestIds[counter] = id;
			}
			
			ProcessMessages(requestIds, processCompleted);
		}
		
		public void ProcessMessages(int[] requestIds, Action processCompleted = null)
		{
			// Stored before any request because the empty path below runs the callback at once.
			this.requestProcessesCompleted = processCompleted;
			
			List<int> msgIds = new List<int>();
			for (int counter = 0; counter < requestIds.Length; counter++)
			{
				int msgId = requestIds[counter];
				// Every id must be in messages; an unknown id throws KeyNotFoundException.
				Message tm = messages[msgId];
				
				// Example: for ids 3, 4 and 9 where only 4 can be marked read, only 4 is moved
				// into the mark-read state and sent.
				if (tm.CanMarkRead())
				{
					msgIds.Add(msgId);
					
					tm.BeginMarkRead();
				}
			}
			
			this.requestIds = msgIds.ToArray();
			if (this.requestIds != null && this.requestIds.Length > 0)
			{
				JObject processMessageParam = new JObject();
				processMessageParam[RequestHelper.Message.Param.MESSAGE_IDS] = new JArray(this.requestIds);
				string url = RequestHelper.Message.PROCESS_MESSAGE;
				Server.GameServer.Send(url, processMessageParam, HandleProcessMessageCallback);
			}
			else
			{
				// With nothing to send, the callback runs at once with a null response so
				// processCompleted still fires.
				this.requestIds = null;
				HandleProcessMessageCallback(null);
			}
		}
		
		private void HandleProcessMessageCallback(JObject response)
		{
			// requestIds is null on the empty path, so then only the completion action runs.
			if (requestIds != null)
			{
				foreach (int reqId in requestIds)
				{
					Message message = messages[reqId];
					message.OnMarkReadResponse(response);
				}
				
				requestIds = null;
			}
			
			ObjectUtil.ExecuteIfNotNull(requestProcessesCompleted);
			requestProcessesCompleted = null;
		}
		
		private void AddIfNotAttachmentIsNotPresent(List<IAttachment> attachments, IAttachment attach)
		{
			foreach (IAttachment item in attachments)
			{
				if (item.IsSameAs(attach))
				{
					return;
				}
			}
			
			attachments.Add(attach);
		}
		
		private MessageData GetEmptyMessageData()
		{
			return new MessageData
			{
				id = -1,
				attachments = new JObject[0]
			};
		}
		
		public void RemoveMessage(Message message)
		{
			// The id is recorded as deleted even if it was not in messages, and the Deleted event
			// is raised in both cases.
			bool removed = messages.Remove(message.GetId());
			bool added = deletedMessageIds.Add(message.GetId());
			
			Dispatcher.Dispatch(new MessageEvent(MessageEventType.Deleted, message));
		}
		
		private void OnMessageRequestProcessed(MessageEvent e)
		{
			MessageEventType type = e.EventType;
			switch (type)
			{
			case MessageEventType.Processed:
				ProcessMessageRequestResponse(e.message);
				break;
			}
		}
		
		private void ProcessMessageRequestResponse(Message message)
		{
		}
		
		public void Uninitialize()
		{
			// Removes the listener added by either Initialize; skipped when there is no
			// dispatcher.
			if (Dispatcher != null)
			{
				Dispatcher.RemoveListener<MessageEvent>(OnMessageRequestProcessed);
			}
		}
	}
}
