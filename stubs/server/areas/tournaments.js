// Stand-in for the game's server (not the real one): tournaments (port 3001 lists and joins, the tournament API on
// 3032), the leaderboard and support messages, from the in-memory state.
// Test control: POST /_control/tournaments {tournaments?} sets the tournaments (none given: the two seeded ones) and
// clears the joins; POST /_control/support {userId, message} adds an admin reply to a user's support messages.
'use strict';

module.exports = (ctx) => {
  const { api, tournament, byId, num } = ctx;
  const pad = (n) => String(n).padStart(2, '0');
  const at = (hours) => {
    const d = new Date(Date.now() + hours * 3600e3);
    return `${d.getFullYear()}-${pad(d.getMonth() + 1)}-${pad(d.getDate())} ${pad(d.getHours())}:${pad(d.getMinutes())}:00`;
  };
  // One tournament that has started (joined players can play) and one that starts tomorrow.
  const seed = () => [
    { id: '1', title: 'Daily Freeroll', pointValue: '1', entry: '10', winner: '500', players: '6', start: at(-1), winners: [] },
    { id: '2', title: 'Weekend Cup', pointValue: '2', entry: '50', winner: '2000', players: '6', start: at(24), winners: [] },
  ];
  const list = () => (ctx.state.tournaments ??= seed());
  ctx.tournamentById = (id) => list().find((x) => x.id === String(id ?? ''));
  const joins = () => (ctx.state.tournamentJoins ??= []);
  const joined = (userId, id) => joins().some((j) => j.userId === String(userId) && j.tournamentId === String(id));
  const started = (t) => new Date(t.start.replace(' ', 'T')) <= new Date();

  // Joining pays the entry from the main wallet. Returns the failure message, or null.
  function join(b) {
    const u = byId(b.userId);
    const t = ctx.tournamentById(b.tournamentId);
    if (!u) return 'Invalid User';
    if (!t) return 'Tournament not found';
    if (joined(u.userId, t.id)) return 'You have already joined this tournament';
    if (num(u.mainWallet) < num(t.entry)) return "You don't have enough balance to join this tournament";
    u.mainWallet = String(num(u.mainWallet) - num(t.entry));
    joins().push({ userId: String(u.userId), tournamentId: t.id });
    return null;
  }

  api['/getrummyroomstourna'] = (b) => ({
    message: 'Success',
    result: list().map((t) => {
      const isjoined = joined(b.userId, t.id) ? 1 : 0;
      return {
        RUMMYROOM_ID: t.id, RUMMYROOM_ADMINCOMM: '10', RUMMYROOM_POINTVALUE: t.pointValue, RUMMYROOM_TITLE: t.title,
        RUMMYROOM_CANDROP: '1', isjoined, canjoin: isjoined && started(t) ? 1 : 0, RUMMYROOM_FIRSTDROPPOINT: '20',
        RUMMYROOM_MIDDLEDROPPOINT: '40', RUMMYROOM_TYPE: '1', RUMMYROOM_ENTRYAMT: t.entry, RUMMYROOM_SUBTYPE: '0',
        STARTDATETIME: t.start, WINNER_1: t.winner, RUMMYROOM_PLAYER: t.players,
      };
    }),
  });
  api['/postjointournament'] = (b) => ({ message: join(b) ?? 'Success' });
  api['/getmyrummytournament'] = (b) => ({
    message: 'Success',
    result: joins().filter((j) => j.userId === String(b.userId)).map((j) => ({ tournamentRegtrationId: j.tournamentId })),
  });

  // The tournament API on 3032 (GameConstants.TOURNAMAMENT_URL).
  tournament['/getTournamentListByUserId'] = (b) => ctx.ok('Success', {
    result: list().map((t) => ({
      tournamentId: t.id, title: t.title, entryFee: t.entry, winningPrice: t.winner, startTime: t.start,
      isRegistered: joined(b.userId, t.id),
    })),
  });
  tournament['/tournamentRegistration'] = (b) => {
    const error = join(b);
    return error ? ctx.fail(error) : ctx.ok('Registered successfully');
  };
  tournament['/tournamentUnRegistration'] = (b) => {
    const i = joins().findIndex((j) => j.userId === String(b.userId) && j.tournamentId === String(b.tournamentId));
    if (i < 0) return ctx.fail('You have not joined this tournament');
    const u = byId(b.userId);
    u.mainWallet = String(num(u.mainWallet) + num(list().find((t) => t.id === joins()[i].tournamentId)?.entry));
    joins().splice(i, 1);
    return ctx.ok('Unregistered successfully');
  };
  tournament['/getTournamentUsers'] = (b) => ctx.ok('Success', {
    result: joins().filter((j) => j.tournamentId === String(b.tournamentId))
      .map((j) => ({ userId: j.userId, userName: byId(j.userId)?.userName ?? '' })),
  });
  tournament['/getCurrentTime'] = () => ctx.ok('Success', { currentTime: at(0) });
  tournament['/winnerList'] = (b) => [{ status: 1, data: list().find((t) => t.id === String(b.tournamentId))?.winners ?? [] }];

  // Players with winnings, highest first.
  api['/rummyleaderboard'] = () => ctx.ok('Success', {
    data: ctx.state.users.filter((u) => num(u.winWallet) > 0).sort((x, y) => num(y.winWallet) - num(x.winWallet))
      .map((u) => ({ name: u.userName, winamt: u.winWallet })),
  });

  // Support messages: here success "0" is the good answer.
  const support = (userId) => ((ctx.state.support ??= {})[String(userId)] ??= []);
  api['/getSupport'] = (b) => (byId(b.userId)
    ? { success: '0', message: 'Success', data: support(b.userId) }
    : { success: '1', message: 'Invalid User', data: [] });
  api['/addSupport'] = (b) => {
    if (!byId(b.userId)) return { success: '1', message: 'Invalid User' };
    if (!String(b.message ?? '').trim()) return { success: '1', message: 'Please enter a message' };
    support(b.userId).push({ type: 'User', message: String(b.message) });
    return { success: '0', message: 'Message sent' };
  };

  api['/_control/tournaments'] = (b) => {
    ctx.state.tournaments = b.tournaments ?? seed();
    ctx.state.tournamentJoins = [];
    return ctx.ok('Tournaments set');
  };
  api['/_control/support'] = (b) => {
    if (!byId(b.userId)) return [404, ctx.fail('Invalid User')];
    support(b.userId).push({ type: 'Admin', message: String(b.message ?? '') });
    return ctx.ok('Reply added');
  };
};
