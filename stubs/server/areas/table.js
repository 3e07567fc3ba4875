// Stand-in for the game server's table side (socket.io on 3006, tournaments on 3007): tables with seats, a shuffled
// deck, 13 cards dealt to each seat, turns, and an answer to every event the client emits.
// Seats left empty after the waiting countdown get bots, which draw and drop at once on their turn.
// Test control: POST /_control/dropSocket {userId} cuts that player's socket; POST /_control/refuseSockets {refuse}
// turns new socket connections away. GET /_control/state shows state.table: {tables, received}.
'use strict';

const WAIT = Number(process.env.TABLE_WAIT_SECONDS || 2); // waiting countdown before bots take the empty seats
const TURN = 30;
const SUITS = ['spade', 'heart', 'club', 'diamond'];
const TITLES = ['A', '2', '3', '4', '5', '6', '7', '8', '9', '10', 'J', 'Q', 'K'];
const live = new Map(); // socket id -> socket

module.exports = (ctx) => {
  const T = () => (ctx.state.table ??= { tables: [], received: [], refuse: false, nextId: 1 });
  const alive = (t) => T().tables.includes(t);
  const byTableId = (id) => T().tables.find((t) => t.tableId === String(id ?? ''));
  const seatOf = (t, userId) => t && t.seats.find((s) => String(s.userId) === String(userId ?? ''));
  const send = (seat, event, ...args) => { const s = !seat.isBot && live.get(seat.socketId); if (s) s.emit(event, ...args); };
  const all = (t, event, ...args) => t.seats.forEach((s) => send(s, event, ...args));
  const value = (c) => (c.cardType === 'joker' ? 0 : Math.min(10, c.cardTitle === 'A' ? 10 : TITLES.indexOf(c.cardTitle) + 1));
  const handPoints = (seat) => Math.min(80, seat.cards.reduce((n, c) => n + c.cardValue, 0));
  const indexed = (cards) => cards.map((c, i) => ({ ...c, cardIndex: i }));

  function deck() {
    const cards = [];
    for (let d = 0; d < 2; d++) for (const cardType of SUITS) for (const cardTitle of TITLES) cards.push({ cardTitle, cardType });
    cards.push({ cardTitle: 'JOKER', cardType: 'joker' }, { cardTitle: 'JOKER', cardType: 'joker' });
    cards.forEach((c, i) => Object.assign(c, { cardId: i, cardIndex: 0, cardValue: value(c) }));
    for (let i = cards.length - 1; i > 0; i--) { const j = Math.floor(Math.random() * (i + 1)); [cards[i], cards[j]] = [cards[j], cards[i]]; }
    return cards;
  }

  function newTable(fields) {
    const t = { tableId: String(100000 + T().nextId++), seats: [], deck: [], open: [], discards: {}, deals: [], turn: 0, roundNo: 0,
      started: false, waiting: false, shown: null, rematch: [], ...fields };
    T().tables.push(t);
    return t;
  }

  function seat(t, socket, userId, userName, avatar) {
    let s = seatOf(t, userId);
    if (!s) {
      const u = ctx.byId(userId);
      s = { userId: Number(userId), userName: userName || (u && u.userName) || 'Player', socketId: '', isBot: false, cards: [],
        privateAvtarIndex: Number(avatar) || 0, availableChips: ctx.num(u && u.mainWallet), total: 0, result: null };
      t.seats.push(s);
    }
    s.socketId = socket.id;
    socket.join(t.tableId);
    return s;
  }

  function playerObject(t, s) {
    send(s, 'playerObject', {
      tableId: t.tableId, roundNo: t.roundNo, cards: indexed(s.cards),
      players: t.seats.map((p) => ({ userId: p.userId, userName: p.userName, socketId: p.socketId, availableChips: p.availableChips, privateAvtarIndex: p.privateAvtarIndex })),
    });
  }
  const everyone = (t) => t.seats.forEach((s) => playerObject(t, s));

  // The table fills: bots on the empty seats after the countdown (public tables), then the deal.
  function waitAndStart(t) {
    if (t.waiting || t.started) return;
    t.waiting = true;
    all(t, t.tournament ? 'LobbyWating' : 'waitingCountdown', { time: WAIT });
    setTimeout(() => {
      if (!alive(t) || t.started || !t.seats.some((s) => !s.isBot)) return (t.waiting = false);
      for (let n = 1; t.seats.length < t.players; n++)
        t.seats.push({ userId: 900000 + T().nextId++, userName: 'Bot ' + n, socketId: '', isBot: true, cards: [], privateAvtarIndex: n, availableChips: 1000, total: 0, result: null });
      deal(t);
    }, WAIT * 1000);
  }

  function deal(t) {
    Object.assign(t, { started: true, waiting: false, deck: deck(), open: [], discards: {}, shown: null, roundNo: t.roundNo + 1 });
    const playing = t.seats.filter((s) => !s.out);
    for (const s of t.seats) Object.assign(s, { cards: [], result: null, points: null });
    for (let i = 0; i < 13; i++) for (const s of playing) s.cards.push(t.deck.pop());
    t.joker = t.deck.pop();
    t.open.push(t.deck.pop());
    const toss = playing.map((s) => ({ userId: s.userId, card: t.deck[Math.floor(Math.random() * t.deck.length)] }));
    t.turn = t.seats.indexOf(playing[Math.floor(Math.random() * playing.length)]);
    everyone(t);
    all(t, 'tosData', { winnerId: t.seats[t.turn].userId, players: toss });
    all(t, 'jocker', { card: t.joker });
    turn(t, 0);
  }

  function turn(t, droppedBy) {
    const s = t.seats[t.turn];
    all(t, 'remainingCardsAndTurn', { userId: s.userId, remainingCards: t.deck.length, openCard: t.open[t.open.length - 1], droppedBy });
    all(t, 'cardDropTimeCount', { userId: s.userId, time: TURN });
    if (s.isBot) setTimeout(() => alive(t) && t.started && !t.shown && t.seats[t.turn] === s && (s.cards.push(t.deck.pop()), drop(t, s, s.cards[0].cardId)), 1000);
  }

  function drop(t, s, cardId) {
    const i = s.cards.findIndex((c) => String(c.cardId) === String(cardId));
    if (i < 0) return playerObject(t, s);
    const [card] = s.cards.splice(i, 1);
    t.open.push(card);
    (t.discards[s.userId] ??= []).push(card);
    if (!t.deck.length) t.deck = t.open.splice(0, t.open.length - 1).reverse();
    playerObject(t, s);
    do t.turn = (t.turn + 1) % t.seats.length; while (t.seats[t.turn].out || t.seats[t.turn].result);
    turn(t, s.userId);
  }

  // A deal ends when every seat has its result: the one who showed wins, the others count their points.
  function settle(t) {
    const playing = t.seats.filter((s) => !s.out && !s.result);
    if (t.shown) for (const s of playing.filter((p) => p.isBot)) Object.assign(s, { result: 'lose', points: handPoints(s) });
    const left = t.seats.filter((s) => !s.out && !s.result);
    if (left.length > 1 || (t.shown && left.length)) return;
    for (const s of left) Object.assign(s, { result: 'win', points: 0 });
    const winner = t.seats.find((s) => s.result === 'win') || t.seats.find((s) => !s.out);
    for (const s of t.seats.filter((p) => !p.out)) s.total += s.points;
    const results = t.seats.filter((s) => !s.out).map((s) => ({ userId: s.userId, userName: s.userName, points: s.points, totalPoints: s.total, result: s.result }));
    t.deals.push(results.map((r) => ({ name: r.userName, userId: r.userId, totalPoints: r.totalPoints, gamePoints: r.points })));
    all(t, 'tableResults', { tableId: t.tableId, winnerId: winner.userId, results });
    finish(t);
  }

  function finish(t) {
    t.started = false;
    if (t.gameType === 'Pool') t.seats.forEach((s) => (s.out = s.total >= t.gameOrpoint));
    const over = t.gameType === 'Pool' ? t.seats.filter((s) => !s.out).length < 2 : t.gameType !== 'Bestof' || t.deals.length >= t.gameOrpoint;
    if (!over) {
      all(t, 'nextRoundTime', { time: WAIT });
      return setTimeout(() => alive(t) && !t.started && deal(t), WAIT * 1000);
    }
    all(t, 'gameOverTime', { time: WAIT });
    if (t.tournament) {
      const ranked = [...t.seats].sort((a, b) => a.total - b.total);
      all(t, 'TournamentWinning', { status: 1, data: ranked.map((s, i) => ({ userId: s.userId, userName: s.userName, winamt: i ? 0 : t.prize, winpos: i + 1 })) });
    }
  }

  function joinPublic(socket, d, fields) {
    const match = (t) => !t.private && !t.started && !t.roundNo && t.roomId === fields.roomId && t.value === fields.value && t.players === fields.players && t.tournament === fields.tournament && t.seats.length < t.players;
    const t = T().tables.find(match) || newTable(fields);
    seat(t, socket, d.userId, d.userName);
    everyone(t);
    if (t.seats.length >= t.players) deal(t);
    else waitAndStart(t);
  }

  const roomReply = (t, success, message) => [{ success, message, tableId: t ? t.tableId : '', value: t ? t.value : '', players: t ? String(t.players) : '', roomId: t ? t.roomId : '' }];

  ctx.api['/_control/dropSocket'] = (b) => {
    for (const t of T().tables) { const s = seatOf(t, b.userId); const socket = s && live.get(s.socketId); if (socket) socket.disconnect(true); }
    return ctx.ok('Socket dropped');
  };
  ctx.api['/_control/refuseSockets'] = (b) => ((T().refuse = !!b.refuse), ctx.ok('Sockets ' + (T().refuse ? 'refused' : 'accepted')));

  // The private-table join reads the room list's userObject rows: the lobby's rooms, and each private table's room.
  const rooms = ctx.api['/getrummyrooms'];
  ctx.api['/getrummyrooms'] = (b) => {
    const reply = rooms ? rooms(b) : ctx.ok('Success', { result: [] });
    const row = (r) => ({ roomId: String(r.roomId), adminCommission: '10', valueType: r.gameType, roomTitle: r.gameType, roomSubTitle: '', isDropPoint: 'Yes',
      maxPointLimit: '80', gameOrpoint: String(r.gameOrpoint), firstDropPoint: '20', middleDropPoint: '40', gameType: r.gameType, players: [String(r.players)], values: [r.value] });
    const lobby = (reply.result || []).map((r) => row({ roomId: r.RUMMYROOM_ID, gameType: ['', 'Point', 'Pool', 'Bestof'][Number(r.RUMMYROOM_TYPE)] || 'Point',
      gameOrpoint: r.RUMMYROOM_SUBTYPE || 0, players: r.RUMMYROOM_PLAYER, value: String(Number(r.RUMMYROOM_TYPE) === 1 ? r.RUMMYROOM_POINTVALUE : r.RUMMYROOM_ENTRYAMT) }));
    const own = T().tables.filter((t) => t.private && !lobby.some((r) => r.roomId === t.roomId)).map(row);
    return { ...reply, userObject: [...lobby, ...own] };
  };

  ctx.sockets.push((io, socket, port) => {
    if (!io.tableGate) io.tableGate = io.use((s, next) => next(T().refuse ? new Error('Connection refused') : undefined));
    live.set(socket.id, socket);
    socket.onAny((event, data) => T().received.push({ port, event, data }));
    socket.on('disconnect', () => {
      live.delete(socket.id);
      for (const t of T().tables) if (!t.started) t.seats = t.seats.filter((s) => s.socketId !== socket.id);
    });
    const at = (d) => { const t = byTableId(d && d.tableId); return [t, seatOf(t, d && (d.userId ?? d.from ?? d.senderId))]; };
    const on = (event, handle) => socket.on(event, (d = {}) => handle(d));

    on('joinRoom', (d) => joinPublic(socket, d, { roomId: String(d.roomId), value: String(d.value), players: Number(d.players) || 2,
      gameType: d.gameType || 'Point', gameOrpoint: Number(d.gameOrpoint) || 0, tournament: false }));
    const lobby = (d) => joinPublic(socket, d, { roomId: String(d.tournamentId), value: '0', players: 2, gameType: 'Point', gameOrpoint: 0, tournament: true,
      prize: ctx.tournamentById(d.tournamentId)?.winner ?? '0' });
    on('joinlobby', lobby);
    on('joinTournament', lobby);

    on('createPrivateRoom', (d) => {
      const t = newTable({ private: true, roomId: String(d.roomId), value: String(d.value), players: Number(d.players) || 2, gameType: 'Point', gameOrpoint: 0, tournament: false });
      socket.emit('getPrivateRoomDetails', ...roomReply(t, 1, 'Room created'));
    });
    on('getPrivateRoomDetails', (d) => {
      const t = byTableId(d.tableId);
      if (!t || !t.private) return socket.emit('getPrivateRoomDetails', ...roomReply(null, 0, 'Invalid room code'));
      if (t.started || t.seats.length >= t.players) return socket.emit('getPrivateRoomDetails', ...roomReply(null, 0, 'Room is full'));
      socket.emit('getPrivateRoomDetails', ...roomReply(t, 1, 'Room found'));
    });
    on('joinPrivateRoom', (d) => {
      const t = byTableId(d.tableId);
      if (!t || t.started) return socket.emit('getPrivateRoomDetails', ...roomReply(null, 0, 'Invalid room code'));
      seat(t, socket, d.userId, d.privateName, d.privateAvatarIndex);
      everyone(t);
      if (t.seats.length >= t.players) deal(t);
    });

    on('userReconnect', (d) => {
      const [t, s] = at(d);
      if (!s) return socket.emit('userReconnectMsg', { message: 'Match Data not found' });
      seat(t, socket, d.userId);
      socket.emit('userReconnectMsg', { message: 'Reconnect Success' });
      playerObject(t, s);
      if (t.started) send(s, 'remainingCardsAndTurn', { userId: t.seats[t.turn].userId, remainingCards: t.deck.length, openCard: t.open[t.open.length - 1], droppedBy: 0 });
    });
    on('leftFromTable', (d) => {
      const [t, s] = at(d);
      socket.emit('forceLeft', { message: 'You left the table' });
      if (!s) return;
      if (t.started) { s.out = true; s.result = 'left'; s.points = 80; settle(t); } else t.seats.splice(t.seats.indexOf(s), 1);
      socket.leave(t.tableId);
      everyone(t);
    });

    on('getCard', (d) => {
      const [t, s] = at(d);
      if (!s) return;
      if (t.started && t.seats[t.turn] === s && s.cards.length === 13) {
        const card = d.cardThrow === 'openCard' ? t.open.pop() : t.deck.pop();
        if (card) s.cards.push(card);
      }
      playerObject(t, s);
    });
    on('dropCard', (d) => { const [t, s] = at(d); if (s) t.started && t.seats[t.turn] === s && s.cards.length === 14 ? drop(t, s, d.card && d.card.cardId) : playerObject(t, s); });
    on('exchangeCard', (d) => {
      const [t, s] = at(d);
      if (!s) return;
      const i = s.cards.findIndex((c) => d.card && String(c.cardId) === String(d.card.cardId));
      const k = Number(d.closeDeckCardIndex);
      if (i >= 0 && t.deck[k]) [s.cards[i], t.deck[k]] = [t.deck[k], s.cards[i]];
      playerObject(t, s);
      send(s, 'CloseDeckCard', { data: indexed(t.deck) });
    });
    on('getCloseDeckCard', (d) => { const [t] = at(d); socket.emit('CloseDeckCard', { data: t ? indexed(t.deck) : [] }); });

    on('showCards', (d) => {
      const [t, s] = at(d);
      if (!s || !t.started) return;
      t.shown = s;
      all(t, 'showCardTime', { userId: s.userId, time: TURN });
    });
    const submit = (dropped) => (d) => {
      const [t, s] = at(d);
      if (!s || !t.started || s.result) return;
      const points = Math.min(80, Math.max(0, Number(d.point) || 0));
      if (dropped) Object.assign(s, { result: 'drop', points });
      else Object.assign(s, t.shown === s && points === 0 ? { result: 'win', points: 0 } : { result: 'lose', points: points || handPoints(s) });
      const hadTurn = t.seats[t.turn] === s;
      settle(t);
      if (dropped && hadTurn && t.started) {
        do t.turn = (t.turn + 1) % t.seats.length; while (t.seats[t.turn].out || t.seats[t.turn].result);
        turn(t, 0);
      }
    };
    on('sendShowCards', submit(false));
    on('dropRound', submit(true));
    on('splitRequest', (d) => {
      const [t, s] = at(d);
      if (!s) return;
      const results = t.seats.filter((p) => !p.out).map((p) => ({ userId: p.userId, userName: p.userName, points: 0, totalPoints: p.total, result: 'split' }));
      all(t, 'tableResults', { tableId: t.tableId, winnerId: 0, results });
      t.started = false;
      all(t, 'gameOverTime', { time: WAIT });
    });
    on('reMatch', (d) => {
      const [t, s] = at(d);
      if (!s) return;
      if (!t.rematch.includes(s.userId)) t.rematch.push(s.userId);
      all(t, 'reMatchDetails', { tableId: t.tableId, userId: s.userId, message: s.userName + ' wants a rematch' });
      if (!t.started && t.seats.every((p) => p.isBot || t.rematch.includes(p.userId))) {
        t.rematch = []; t.deals = []; t.roundNo = 0;
        t.seats.forEach((p) => Object.assign(p, { total: 0, out: false }));
        deal(t);
      }
    });
    on('userReJoin', (d) => {
      const [t, s] = at(d);
      if (!s) return;
      Object.assign(s, { out: false, total: Number(d.points) || 0 });
      everyone(t);
    });
    on('getBotPoints', (d) => {
      const [t] = at(d);
      socket.emit('getBotPoints', { tableId: d.tableId, bots: t ? t.seats.filter((s) => s.isBot).map((s) => ({ userId: s.userId, points: handPoints(s) })) : [] });
    });
    on('getDiscardDetails', (d) => {
      const [t] = at(d);
      socket.emit('getDiscardDetails', t ? t.seats.map((s) => ({ userId: s.userId, disCards: (t.discards[s.userId] || []).map(({ cardType, cardTitle }) => ({ cardType, cardTitle })) })) : []);
    });
    on('oldMatchResult', (d) => { const [t] = at(d); socket.emit('oldMatchResult', t ? t.deals : []); });
    on('sendMessage', (d) => {
      const message = { from: String(d.from), to: String(d.to), title: d.title || '', desc: d.desc || '', tableId: d.tableId || '', emojiIndex: d.emojiIndex || '' };
      if (byTableId(d.tableId)) io.to(String(d.tableId)).emit('sendMessage', message);
      else socket.emit('sendMessage', message);
    });
  });
};
