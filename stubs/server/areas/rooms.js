// Stand-in for the game's server (not the real one): the room list (getrummyrooms) of the lobby.
// The rooms live in the state (seeded on first use; POST /_control/rooms {rooms:[[id, type, ...], ...]} replaces them,
// without rooms it seeds them again).
// Each room is answered in two forms: `result` rows (RUMMYROOM_*, numbers as JSON integers) and `userObject` rows.
'use strict';

// [id, type (1 points, 2 pool, 3 best-of), subtype, players, entry amount, point value, practice]
const SEED = [
  [1, 1, 0, 2, 80, 1, 1], [2, 1, 0, 6, 80, 1, 1], [3, 1, 0, 2, 160, 2, 0], [4, 1, 0, 2, 400, 5, 0], [5, 1, 0, 6, 160, 2, 0],
  [6, 2, 101, 2, 10, 1, 1], [7, 2, 101, 2, 25, 1, 0], [8, 2, 101, 2, 50, 1, 0], [9, 2, 101, 6, 25, 1, 0],
  [10, 2, 201, 2, 20, 1, 1], [11, 2, 201, 2, 50, 1, 0], [12, 2, 201, 6, 50, 1, 0],
  [13, 3, 2, 2, 10, 1, 1], [14, 3, 2, 2, 30, 1, 0], [15, 3, 2, 6, 30, 1, 0],
  [16, 3, 3, 2, 15, 1, 1], [17, 3, 3, 2, 45, 1, 0], [18, 3, 3, 6, 45, 1, 0], [19, 3, 3, 2, 90, 1, 0],
  [20, 2, 101, 6, 10, 1, 1], [21, 2, 201, 6, 20, 1, 1], [22, 3, 2, 6, 10, 1, 1], [23, 3, 3, 6, 15, 1, 1],
];
const TITLES = { 1: 'Points Rummy', 2: 'Pool Rummy', 3: 'Best Of Rummy' };
const KINDS = { 1: 'Point', 2: 'Pool', 3: 'Bestof' };

const row = ([id, type, subtype, players, entry, pointValue, practice]) => ({
  RUMMYROOM_ID: id, ADMIN_ID: 1, RUMMYROOM_TITLE: TITLES[type] + (type === 1 ? '' : ' ' + subtype),
  RUMMYROOM_DESC: `${players} players, ${practice ? 'practice' : 'cash'}`, RUMMYROOM_ADMINCOMM: 10,
  RUMMYROOM_WAITINGTIME: 30, RUMMYROOM_CARDDROPTIME: 30, RUMMYROOM_ENTRYAMT: entry, RUMMYROOM_POINTVALUE: pointValue,
  RUMMYROOM_CANDROP: type === 3 ? 0 : 1, RUMMYROOM_FIRSTDROPPOINT: 20, RUMMYROOM_MIDDLEDROPPOINT: 40, RUMMYROOM_STATUS: 1,
  RUMMYROOM_TT: '', RUMMYROOM_TYPE: type, RUMMYROOM_SUBTYPE: subtype, RUMMYROOM_PLAYER: players, RUMMYROOM_ISPRACTICE: practice,
});

const userObject = (r) => ({
  roomId: String(r.RUMMYROOM_ID), adminCommission: String(r.RUMMYROOM_ADMINCOMM), valueType: String(r.RUMMYROOM_POINTVALUE),
  roomTitle: r.RUMMYROOM_TITLE, roomSubTitle: r.RUMMYROOM_DESC, isDropPoint: r.RUMMYROOM_CANDROP ? 'Yes' : 'No',
  maxPointLimit: '80', gameOrpoint: String(r.RUMMYROOM_SUBTYPE), firstDropPoint: String(r.RUMMYROOM_FIRSTDROPPOINT),
  middleDropPoint: String(r.RUMMYROOM_MIDDLEDROPPOINT), gameType: KINDS[r.RUMMYROOM_TYPE], players: [String(r.RUMMYROOM_PLAYER)],
  values: [String(r.RUMMYROOM_TYPE === 1 ? r.RUMMYROOM_POINTVALUE : r.RUMMYROOM_ENTRYAMT)],
});

module.exports = (ctx) => {
  const rooms = () => (ctx.state.rooms ??= SEED.map(row));
  ctx.api['/getrummyrooms'] = () => {
    const list = rooms().filter((r) => r.RUMMYROOM_STATUS === 1);
    return ctx.ok('Success', { result: list, userObject: list.map(userObject) });
  };
  ctx.api['/_control/rooms'] = (b) => ((ctx.state.rooms = b.rooms && b.rooms.map(row)), ctx.ok('Rooms set'));
};
