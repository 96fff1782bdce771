/*
 * Wraps one server message. It builds attachment objects and a metadata parser from MessageData,
 * and runs pickup, mark-read and delete requests to the game server. SendRequest moves m_State
 * away from Default before sending, and the success callbacks set it back. The public request
 * methods return early unless the state is Default, so a repeat call is ignored while a request is
 * pending. A pickup success first grants loot built from the attachments, then raises events on
 * the manager and either updates or removes the message.
 */
using System.Collections.Generic;
using Common.EventManagement;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using Helpers;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Messaging
{
	public class Message
	{
		private int                                     m_Id;
		private MessageData                             m_Data;
		private MessageManager                          m_Manager;
		/// <summary>
		/// Holds the parsed metadata behind the title, description and GetData lookups; it is
		/// created once and reloaded on later Initialize calls.
		/// </summary>
		private Data                                    m_Parser;
		private List<IAttachment>                       m_Attachments = new List<IAttachment>();
		private MessageState                            m_State;
		private bool                                    m_isSilent;
		/// <summary>
		/// Remembered from RequestPickup until GrantLoot passes it to the pickup bundle display.
		/// </summary>
		private PickupMode                              m_pickupMode;

		public Message(MessageData data, MessageManager manager)
		{
			m_Manager = manager;
			m_Id = data.id;
			bool success = Initialize(data);
		}

		public bool Initialize(MessageData data)
		{
			m_Data = data;
			// Clearing first lets Initialize run again on new data without duplicating
			// attachments.
			m_Attachments.Clear();
			
			for (int i = 0, size = data.attachments.Length; i < size; ++i)
			{
				JObject attachmentObj = data.attachments[i];
				int attachmentTypeInt = MessageUtil.ParseIntField(attachmentObj);

				IAttachment attachment = MessageUtil.CreateAttachment(attachmentTypeInt, attachmentObj);

				if (attachment != null)
				{
					m_Attachments.Add(attachment);
				}
				else
				{
					// An attachment whose type cannot be built is skipped with a warning, and the
					// rest of the message still loads.
					string format = StringTable.GetString2(20036);
					Logger.LogWarning(string.Format(format, attachmentTypeInt), LoggerCategory.NO_CATEGORY);
				}

			}

	
			// On the first call from the constructor the parser is null and gets created from the
			// message type; later calls reload the existing one.
			if (m_Parser != null)
				m_Parser.Load(data.metaData.data);
			else
				m_Parser = MessageUtil.CreateMessageData(data.type, data.metaData);

			return true;
		}

		public void BeginProcess()
		{
			ChangeState(MessageState.Process);
		}

		public void BeginMarkRead()
		{
			ChangeState(MessageState.MarkRead);
		}

		public void RequestPickup(bool isSilent = false, PickupMode mode = PickupMode.Old)
		{
			if (IsState(MessageState.Default) == false)
				return;

			this.m_pickupMode = mode;
			m_isSilent = isSilent;
	
			// Both quest reward types are flagged read locally, before the server has answered.
			if( GetMessageType() == MessageUtil.MessageType.DailyQuestReward || GetMessageType() == MessageUtil.MessageType.StoryQuestReward )
			{
				this.m_Data.isRead = true;
			}

			SendRequest (StringTable.GetString2(20089), MessageState.Process,
			            OnSuccessPickup);
		}

		private void OnSuccessPickup(JObject result)
		{
			this.GrantLoot();
			
			ProcessResponse(result);
		}

		public void ProcessResponse(JObject result)
		{
			foreach (IAttachment attach in m_Attachments)
			{
				if (attach.IsClaimed())
				{
					m_Manager.RaiseEvent(new AttachmentEvent(AttachmentEventType.Processed, attach, GetMessageType()));
				}

			}

			ChangeState(MessageState.Default);
			m_Manager.RaiseEvent(new MessageEvent(MessageEventType.Processed, this));

			JToken buf;
			// If the response carries replacement data, the message is updated in place; otherwise
			// the manager drops it.
			if (result.TryGetValue(StringTable.GetString2(20142), out buf))
				m_Manager.UpdateMessage(this, buf.ToObject<MessageData>(JSONUtil.Settings));
			else
				m_Manager.RemoveMessage(this);
		}

		public void GrantLoot()
		{
			if (HasLootAttachments())
			{
				LootWithConfig lootToPickup = BuildLoot();

				if (m_isSilent == false)
				{
					// When pickup is not silent and the message is dismissable, the bundle display
					// takes the loot and the direct inventory merge below is skipped; the mode
					// then returns to Old for the next pickup.
					if (MessageUtil.IsDismissable( this ))
					{
						MessageUtil.ShowPickupBundle( this, lootToPickup, m_pickupMode );
						m_pickupMode = PickupMode.Old;
						return;
					}
				}

				// Clearing the flag makes the next pickup default to non-silent.
				ObjectManagerHub.Instance.InventoryManager.IntegrateLoot(lootToPickup);
				m_isSilent = false;
			}
		}
		
		public bool HasLootAttachments()
		{
			foreach (IAttachment attach in m_Attachments)
			{
				if (attach.IsExpired())
				{
					if (LootModifierAs.AsOrNull(attach) != null || ICustomLootModifierTryCaster.TryCastToICustomLootModifier(attach) != null)
						return true;
				}
			}

			return false;
		}

		public LootWithConfig BuildLoot()
		{
			LootWithConfig lootToPickup = new LootWithConfig();
			// Delta mode means the attachment modifiers below add amounts to the loot.
			lootToPickup.Set(CurrencyAddMode.Delta);

			foreach (IAttachment attach in m_Attachments)
			{
				if (attach.IsExpired())
				{
					if (LootModifierAs.AsOrNull(attach) != null)	
						LootModifierCaster.Cast(attach).ModifyLoot(lootToPickup);
				}
				// Checked separately so an attachment of both modifier kinds applies both to the
				// same loot.
				if (attach.IsExpired())
				{
					if (ICustomLootModifierTryCaster.TryCastToICustomLootModifier(attach) != null)
						CustomLootModifierCaster.Cast(attach).ModifyCustomLoot(lootToPickup);
				}
			}

			return lootToPickup;
		}

		public bool IsRead()
		{
			return m_Data.isRead;
		}

		public void RequestMarkRead()
		{
			if (CanMarkRead() == false)
				return;
			
			SendRequest (StringTable.GetString2(20177), MessageState.MarkRead,
			            OnMarkReadResponse);
		}

		public bool CanMarkRead()
		{
			return (m_Data.isRead == false) && IsState(MessageState.Default);
		}

		public void OnMarkReadResponse(JObject result)
		{
			m_Data.isRead = true;

			ChangeState(MessageState.Default);
			m_Manager.RaiseEvent(new MessageEvent(MessageEventType.MarkedRead, this));
		}

		public void Delete()
		{
			if (IsState(MessageState.Default) == false)
				return;

			// The manager drops the message right after the request goes out; OnSuccessDelete only
			// resets the state.
			SendRequest(StringTable.GetString2(20224), MessageState.Delete,
			            OnSuccessDelete);
			m_Manager.RemoveMessage(this);
		}

		private void OnSuccessDelete(JObject result = null)
		{
			ChangeState(MessageState.Default);
		}

		public int GetId() 
		{
			return m_Id;
		}

		public List<IAttachment> GetAttachments()
		{
			return m_Attachments;
		}
		
		public string GetTitle() 
		{
			return m_Parser.GetName();
		}

		public string GetDescription()
		{
			string buffer = m_Parser.GetDescription();
			
			foreach (IAttachment attachment in m_Attachments)
			{
				string attachmentTitle = attachment.GetKey();

				// Example: description "D" with keys "a" and "b" gives "D", separator, "a",
				// separator, "b". With an empty description, the first key is appended with no
				// separator before it.
				if (string.IsNullOrEmpty(buffer))
				{
					buffer = string.Empty;
				}
				else if (!string.IsNullOrEmpty(attachmentTitle))
				{
					buffer = buffer + StringTable.GetString2(6776);
				}
				
				buffer = buffer + attachment.GetKey();
			}
			return buffer;
		}
		
		public int GetTimestamp ()
		{
			return m_Data.timestamp;
		}

		public MessageUtil.MessageType GetMessageType()
		{
			return (MessageUtil.MessageType)m_Data.type;
		}

		public T GetData<T>(string key)
		{
			return m_Parser.GetValue<T>(key);
		}

		private bool IsState(MessageState state)
		{
			return m_State == state;
		}
		
		private void ChangeState(MessageState state)
		{
			m_State = state;
		}

		public MessageState GetState()
		{
			return m_State;
		}

		public bool HasAttachmentType(int type) 
		{
			foreach(IAttachment attach in GetAttachments()) 
			{
				if( attach.GetAmount() == type ) 
				{
					return true;
				}
			}

			return false;
		}

		JObject GetParameter()
		{
			JObject obj = new JObject();
			obj[StringTable.GetString2(20275)] = m_Id;
			return obj;
		}
		
		private void SendRequest(string uri, MessageState state, ServerCallback callback)
		{
			// Setting the state before sending makes IsState(Default) fail for any further request
			// until the callback runs.
			ChangeState(state);
			Request request = GameServer.Send(uri, GetParameter(), callback);
		}
	}
}
