/*
 * Lists gift messages and lets the player open one of them or all of them. The message list is
 * fetched at Start and again after every open attempt. Each fetch passes through
 * GetMessageListCallback into UpdateView, which fills the list view and closes the loading
 * overlay.
 */
using WeldaNex;
using UnityEngine;
using App.Data;
using App.Model;
using App.Widget;

namespace App.Controller
{
    public class GiftBoxController : AppController<GiftBoxController>
    {
        public GiftListView giftListView;
        public GameObject enableOnNoMoreMessage;
        public GameObject[] disableOnNoMoreMessage;

        private MessageList messageList;

        private void Start()
        {
            RenvavoAPI.Instance.GetMessageList(GetMessageListCallback, true, true);
        }

        private void GetMessageListCallback(APIResponse resp)
        {
            if (ValidateResponseWhileStartup(resp))
            {
                messageList = (MessageList)resp;
                FinishStartup();
            }
        }

        private void FinishStartup()
        {
            UpdateView();
        }

        private void UpdateView()
        {
            // With no openable message left, the objects in disableOnNoMoreMessage are turned off
            // and the no-more object is shown before the list is filled.
            if (!messageList.HasOpenableMessage)
            {
                GameObjectUtil.SetEnabledAll(disableOnNoMoreMessage, false);
                enableOnNoMoreMessage.SetActive(true);
            }
            giftListView.Initialize(messageList);
            Loading.Close();
        }

        private void ReloadMessageList()
        {
            RenvavoAPI.Instance.GetMessageList(GetMessageListCallback, false, true);
        }

        public void OnOpenGift(Message message)
        {
            RenvavoAPI.Instance.GetMessageDetail(response =>
            {
                // On success a notice is shown and the list reloads after it is dismissed. An
                // InvalidRequest error reloads at once, and any other error leaves the list as it
                // is.
                if (ValidateResponse(response))
                {
                    MessageBox.ShowOk(Localization.Get("received_ticket"), s => {
                        ReloadMessageList();
                    });
                }
                else if (response.ErrorCode == ErrorCode.InvalidRequest)
                {
                    ReloadMessageList();
                }
            }, message.message_id, false, true);
        }

        public void OnOpenAllGift()
        {
            // The whole current messageList is sent. The list reloads whether the request succeeds
            // or fails; on success this happens after the notice is dismissed.
            RenvavoAPI.Instance.OpenMessages(messageList, response => {
                if (ValidateResponse(response))
                {
                    MessageBox.ShowOk(Localization.Get("received_ticket"), s => {
                        ReloadMessageList();
                    });
                }
                else
                {
                    ReloadMessageList();
                }
            });
        }
    }
}
