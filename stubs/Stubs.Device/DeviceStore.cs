// Stand-in for the controller hardware: the sending cards and the cards behind them (receiving
// cards, function cards, distributors) as in-memory register stores. Every front end that talks
// to the hardware (the LCT server proxy, the protocol data accessors, the Mars proxy) reads and
// writes this one store, so what one writes another reads back.
using System.Collections.Generic;

namespace Stubs.Device
{
    /// <summary>
    /// Cards keyed by (kind, sender, port, card) with a 32-bit address space each. A write lands
    /// at its address on every card it addresses; a read answers what the card holds, 0 where
    /// nothing was written. A card that is not in the store answers nothing. For sending cards
    /// only the sender index counts (port and card are ignored).
    /// </summary>
    public sealed class DeviceStore
    {
        public const byte AllSenders = 0xFF;
        public const byte AllPorts = 0xFF;
        public const ushort AllCards = 0xFFFF;

        private const int PageSize = 4096;

        /// <summary>The store of this process. It starts with sending card 0 and, on its port 0, receiving card 0.</summary>
        public static readonly DeviceStore Instance = new DeviceStore();

        private readonly object _lock = new object();
        private readonly List<Card> _cards = new List<Card>();

        private sealed class Card
        {
            public DeviceKind Kind;
            public byte Sender;
            public byte Port;
            public ushort Index;
            public readonly Dictionary<uint, byte[]> Pages = new Dictionary<uint, byte[]>();
        }

        public DeviceStore()
        {
            AddDevice(DeviceKind.SendingCard, 0);
            AddDevice(DeviceKind.ReceivingCard, 0, 0, 0);
        }

        /// <summary>The cards in the store, in the order they were added.</summary>
        public IList<(DeviceKind Kind, byte Sender, byte Port, ushort Card)> Devices
        {
            get
            {
                lock (_lock)
                {
                    return _cards.ConvertAll(c => (c.Kind, c.Sender, c.Port, c.Index));
                }
            }
        }

        /// <summary>Removes every card and all they hold.</summary>
        public void Clear()
        {
            lock (_lock)
            {
                _cards.Clear();
            }
        }

        /// <summary>Puts a card (empty) into the store; a card already there stays as it is.</summary>
        public void AddDevice(DeviceKind kind, byte sender, byte port = 0, ushort card = 0)
        {
            lock (_lock)
            {
                if (kind == DeviceKind.SendingCard)
                {
                    port = 0;
                    card = 0;
                }
                if (Find(kind, sender, port, card).Count == 0)
                {
                    _cards.Add(new Card { Kind = kind, Sender = sender, Port = port, Index = card });
                }
            }
        }

        /// <summary>
        /// Writes data at address on every card addressed (AllSenders, AllPorts and AllCards match
        /// any). Returns how many cards took it; 0 when none is there.
        /// </summary>
        public int Write(DeviceKind kind, byte sender, byte port, ushort card, uint address, byte[] data)
        {
            lock (_lock)
            {
                List<Card> cards = Find(kind, sender, port, card);
                foreach (Card c in cards)
                {
                    Copy(c, address, data, true);
                }
                return cards.Count;
            }
        }

        /// <summary>
        /// Reads length bytes at address from the card addressed (the first one where the address
        /// matches several). Null when no such card is there.
        /// </summary>
        public byte[] Read(DeviceKind kind, byte sender, byte port, ushort card, uint address, int length)
        {
            lock (_lock)
            {
                List<Card> cards = Find(kind, sender, port, card);
                if (cards.Count == 0 || length < 0)
                {
                    return null;
                }
                byte[] data = new byte[length];
                Copy(cards[0], address, data, false);
                return data;
            }
        }

        private List<Card> Find(DeviceKind kind, byte sender, byte port, ushort card)
        {
            bool anyPlace = kind == DeviceKind.SendingCard;
            return _cards.FindAll(c => c.Kind == kind
                && (sender == AllSenders || c.Sender == sender)
                && (anyPlace || port == AllPorts || c.Port == port)
                && (anyPlace || card == AllCards || c.Index == card));
        }

        /// <summary>Copies data into the card's pages (toCard) or out of them; a page not yet written reads as zeros.</summary>
        private static void Copy(Card card, uint address, byte[] data, bool toCard)
        {
            int done = 0;
            while (done < data.Length)
            {
                uint at = unchecked(address + (uint)done);
                uint pageKey = at / PageSize;
                int inPage = (int)(at % PageSize);
                int count = System.Math.Min(PageSize - inPage, data.Length - done);
                byte[] page;
                if (!card.Pages.TryGetValue(pageKey, out page) && toCard)
                {
                    page = new byte[PageSize];
                    card.Pages[pageKey] = page;
                }
                if (toCard)
                {
                    System.Array.Copy(data, done, page, inPage, count);
                }
                else if (page != null)
                {
                    System.Array.Copy(page, inPage, data, done, count);
                }
                done += count;
            }
        }
    }
}
