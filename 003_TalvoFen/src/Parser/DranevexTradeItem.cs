/*
 * Routes a JSON position message to one of three types by reading the raw text for its "pmkt"
 * value, deserializes it, and raises the matching event. ParseMessage picks the branch, and each
 * Update method wraps the object in its own event args. All three branches share one settings
 * object built in the constructor. A message whose text matches none of the three patterns is
 * dropped without any event.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexTradeItem
    {
        public delegate void ClientInventoryPositionEventHandler(object sender, ClientInventoryPositionEventArgs e);
        public delegate void ClientOpenPositionFutureEventHandler(object sender, ClientOpenPositionFutureEventArgs e);
        public delegate void ClientOpenPositionReadyEventHandler(object sender, ClientOpenPositionReadyEventArgs e);

        public event ClientInventoryPositionEventHandler OnParsedClientInventoryPosition;
        public event ClientOpenPositionFutureEventHandler OnParsedClientOpenPositionFuture;
        public event ClientOpenPositionReadyEventHandler OnParsedClientOpenPositionReady;

        public DranevexTradeItem()
        {
            // The field initializer that sets this to null runs before this body, so the settings
            // are always set once construction finishes. IgnoreAndPopulate fills missing keys with
            // their DefaultValue attribute values, and NullValueHandling.Ignore skips JSON nulls.
            jsonSerializerSettings = new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
                NullValueHandling = NullValueHandling.Ignore
            };
        }

        JsonSerializerSettings jsonSerializerSettings = null;

        public class ClientInventoryPositionEventArgs : EventArgs
        {
            public ClientInventoryPositionEventArgs(ClientInventoryPosition tradeItem)
            {
                Data = tradeItem;
            }

            public ClientInventoryPosition Data { get; private set; }
        }

        public class ClientOpenPositionFutureEventArgs : EventArgs
        {
            public ClientOpenPositionFutureEventArgs(ClientOpenPositionFuture tradeItem)
            {
                Data = tradeItem;
            }

            public ClientOpenPositionFuture Data { get; private set; }
        }

        public class ClientOpenPositionReadyEventArgs : EventArgs
        {
            public ClientOpenPositionReadyEventArgs(ClientOpenPositionReady tradeItem)
            {
                Data = tradeItem;
            }

            public ClientOpenPositionReady Data { get; private set; }
        }

        public void ParseMessage(string text)
        {
            // Matching is a plain substring test on the whole text. The key must appear exactly as
            // "pmkt":null, with no spaces around the colon, and a match anywhere counts, including
            // inside nested objects. For example, {"pmkt":null,...} becomes a
            // ClientInventoryPosition.
            if (text.Contains("\"pmkt\":null"))
            {
                var clientInventoryPosition =
                    JsonConvert.DeserializeObject<ClientInventoryPosition>(text, jsonSerializerSettings);
                UpdateClientInventoryPositionData(clientInventoryPosition);
            }
            else if (text.Contains("\"pmkt\":\"FUT\""))
            {
                var clientOpenPositionFuture =
                    JsonConvert.DeserializeObject<ClientOpenPositionFuture>(text, jsonSerializerSettings);
                UpdateClientOpenPositionFutureData(clientOpenPositionFuture);
            }
            else if (text.Contains("\"pmkt\":\"READY\""))
            {
                var clientOpenPositionReady =
                    JsonConvert.DeserializeObject<ClientOpenPositionReady>(text, jsonSerializerSettings);
                UpdateClientOpenPositionReady(clientOpenPositionReady);
            }
        }

        private void UpdateClientOpenPositionFutureData(ClientOpenPositionFuture tradeItem)
        {
            var args = new ClientOpenPositionFutureEventArgs(tradeItem);
            // The null-conditional lets this raise go through with no subscriber; the event is
            // simply skipped.
            OnParsedClientOpenPositionFuture?.Invoke(this, args);
        }

        private void UpdateClientInventoryPositionData(ClientInventoryPosition tradeItem)
        {
            var args = new ClientInventoryPositionEventArgs(tradeItem);
            OnParsedClientInventoryPosition?.Invoke(this, args);
        }

        private void UpdateClientOpenPositionReady(ClientOpenPositionReady tradeItem)
        {
            var args = new ClientOpenPositionReadyEventArgs(tradeItem);
            OnParsedClientOpenPositionReady?.Invoke(this, args);
        }
    }
}
