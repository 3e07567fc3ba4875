// Stand-in for the game's server (not the real one): REST API, tournament API, PHP API and socket.io ports in one process, in memory.
// Start: `node server.js` (HOST overrides 127.0.0.1). State starts empty; each request is printed (port, method, path, body).
// Every port speaks HTTPS with a self-signed certificate for HOST, made at each start; its PEM is written to cert.pem
// beside this file, for the client to trust (GAME_SERVER_CERT).
// Test control (for the test suite only):
//   POST /_control/user  {mobile, blocked?, verified?, referralOnHold?, referredAmt?, deviceId?, mainWallet?, winWallet?} sets fields of an existing user
//   GET  /_control/state  dumps {users, forceLeft, progress, requests}
'use strict';
const https = require('https');
const selfsigned = require('selfsigned');
const { Server } = require('socket.io');
const fs = require('fs');
const path = require('path');

const HOST = process.env.HOST || '127.0.0.1';
const newOtp = () => String(1000 + Math.floor(Math.random() * 9000)); // a 4-digit code, sent by SMS (printed here)
const state = { users: [], forceLeft: [], progress: {}, requests: [] };

const ok = (message, extra) => ({ success: '1', status: true, message, ...extra });
const fail = (message, extra) => ({ success: '0', status: false, message, response: message, ...extra });
const byMobile = (m) => state.users.find((u) => u.mobile === String(m ?? ''));
const byId = (id) => state.users.find((u) => String(u.userId) === String(id ?? ''));
const num = (s) => Number(s) || 0;

// Login and updateDevice share the credential checks. Returns [user, null] or [null, failure reply].
function checkLogin(b) {
  const social = b.LoginType === 'Facebook';
  const u = social ? state.users.find((x) => x.socialId && x.socialId === b.email) : byMobile(b.email);
  if (!u || (social ? b.password !== u.socialId : b.password !== u.password))
    return [null, fail('Invalid mobile number or password')];
  if (u.blocked) return [null, fail('User is blocked by admin')];
  if (!u.verified) return [null, fail('User Not Verified', { result: [{ userId: String(u.userId), emailId: u.emailId, mobile: u.mobile }] })];
  return [u, null];
}

function login(b) {
  const [u, err] = checkLogin(b);
  if (err) return err;
  if ((b.deviceId ?? '') !== u.deviceId) return fail('Device Id not matched');
  return ok('Login successfully', {
    result: {
      userId: String(u.userId), userName: u.userName, emailId: u.emailId, mobile: u.mobile, countryName: u.countryName,
      socialId: u.socialId || null, userProfile: u.userProfile, referalCode: u.referalCode, mainWallet: u.mainWallet,
      referredAmt: u.referredAmt, winWallet: u.winWallet, privilage: u.privilage,
    },
  });
}

function sendOtp(u) {
  u.otp = newOtp();
  console.log(`OTP for ${u.mobile}: ${u.otp}`);
  return `OTP is sent on ${u.mobile} please verify your mobile number.`;
}

// REST API (port 3001). Each handler takes the parsed body and returns the reply object.
const api = {
  '/signUp': (b) => {
    const mobile = String(b.mobile ?? '').trim();
    if (!mobile) return fail('Mobile number is required');
    if (byMobile(mobile)) return fail('Mobile number already registered');
    const id = state.users.length + 1;
    const u = {
      userId: id, userName: b.userName || b.name || '', emailId: b.email || '', mobile, countryName: b.countryName || '',
      password: String(b.password ?? ''), socialId: b.socialId || '', deviceId: b.deviceId || '', userProfile: '',
      referalCode: 'REF' + id, referredBy: b.referalCode || '', mainWallet: '500', winWallet: '0', referredAmt: '0',
      privilage: '0', verified: false, blocked: false, referralOnHold: false, otp: '',
    };
    state.users.push(u);
    return ok(sendOtp(u), { lastId: id, userId: String(id) });
  },
  '/OtpVerify': (b) => {
    const u = byMobile(b.mobile);
    if (!u) return fail('Invalid User');
    if (String(b.otp ?? '') !== u.otp) return fail('Invalid OTP');
    u.verified = true;
    return ok('OTP verified successfully', { userId: String(u.userId) });
  },
  '/resendOtp': (b) => {
    const u = byMobile(b.mobile);
    return u ? ok(sendOtp(u)) : fail('Invalid User');
  },
  '/getApiToken': login,
  '/login': login,
  '/updateDevice': (b) => {
    const [u, err] = checkLogin(b);
    if (err) return err;
    u.deviceId = b.deviceId || '';
    return ok('Device Id updated successfully');
  },
  '/updateReferToBalance': (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    if (u.referralOnHold) return fail('Referral amount is on hold');
    u.mainWallet = String(num(u.mainWallet) + num(u.referredAmt));
    u.referredAmt = '0';
    return ok('Referral amount added to main wallet');
  },
  '/updateplayerProgress': (b) => {
    state.progress[String(b.userId)] = String(b.playerProgress ?? '');
    return ok('Player progress updated successfully');
  },
  '/getplayerProgress': (b) => ok('Player progress', {
    data: [{ playerProgress: state.progress[String(b.userId)] || '{"winMatches":[],"totalMatches":[]}' }],
  }),
  '/forceLeftPlayer': (b) => {
    const ids = [].concat(b.tableIds ?? []).map(String);
    state.forceLeft.push(...ids);
    return ok('Player left', { tableIds: ids });
  },
  '/_control/user': (b) => {
    const u = byMobile(b.mobile);
    if (!u) return [404, fail('Invalid User')];
    for (const k of ['blocked', 'verified', 'referralOnHold']) if (k in b) u[k] = !!b[k];
    for (const k of ['referredAmt', 'deviceId', 'mainWallet', 'winWallet']) if (k in b) u[k] = String(b[k]);
    return ok('User updated', { user: u });
  },
  '/_control/state': () => state,
};

// Tournament API (port 3032) and PHP API (port 443): their routes come from areas/; any other path is a 404 JSON.
const tournament = {};
const php = {};

function parseBody(raw) {
  let t = raw.trim();
  if (/^%(7B|5B)/i.test(t)) t = decodeURIComponent(t.replace(/\+/g, ' ')); // a URL-escaped JSON body
  if (t[0] === '{' || t[0] === '[') try { return JSON.parse(t); } catch { /* fall through */ }
  return Object.fromEntries(new URLSearchParams(t));
}

function handler(port, routes) {
  return (req, res) => {
    let raw = '';
    req.setEncoding('utf8');
    req.on('data', (c) => (raw += c));
    req.on('end', () => {
      const url = new URL(req.url, 'http://stand-in');
      const path = url.pathname.replace(/\/{2,}/g, '/').replace(/(.)\/$/, '$1');
      const body = { ...Object.fromEntries(url.searchParams), ...parseBody(raw) };
      console.log(`[${port}] ${req.method} ${path} ${JSON.stringify(body)}`);
      if (!path.startsWith('/_control/')) state.requests.push({ port, method: req.method, path, body });
      let status = 200, reply;
      const route = routes[path];
      try {
        reply = route ? route(body) : [404, fail('Not found: ' + path)];
      } catch (e) {
        console.error(e);
        reply = [500, fail('Server error: ' + e.message)];
      }
      if (Array.isArray(reply) && typeof reply[0] === 'number') [status, reply] = reply;
      res.writeHead(status, { 'Content-Type': 'application/json' });
      res.end(JSON.stringify(reply));
    });
  };
}

// Each file in areas/ adds the routes and socket events of one part of the game: module.exports = (ctx) => {...}.
const ctx = { state, ok, fail, byMobile, byId, num, newOtp, api, tournament, php, sockets: [] };
for (const file of fs.readdirSync(path.join(__dirname, 'areas')).filter((f) => f.endsWith('.js')).sort()) require('./areas/' + file)(ctx);

// Socket ports: socket.io on /socket.io/, the REST routes on other paths.
function attachSocket(server, port) {
  const io = new Server(server);
  io.on('connection', (socket) => {
    console.log(`[${port}] socket connected ${socket.id}`);
    socket.onAny((event, ...args) => console.log(`[${port}] socket ${socket.id} ${event} ${JSON.stringify(args)}`));
    socket.on('disconnect', (why) => console.log(`[${port}] socket disconnected ${socket.id} (${why})`));
    for (const attach of ctx.sockets) attach(io, socket, port);
  });
}

const ports = [[3001, api], [3032, tournament], [443, php], [3006, api, true], [3007, api, true]];
let listening = 0;
(async () => {
  const pems = await selfsigned.generate([{ name: 'commonName', value: HOST }], {
    algorithm: 'sha256', extensions: [{ name: 'subjectAltName', altNames: [/^[\d.]+$|:/.test(HOST) ? { type: 7, ip: HOST } : { type: 2, value: HOST }] }],
  });
  fs.writeFileSync(path.join(__dirname, 'cert.pem'), pems.cert);
  for (const [port, routes, socket] of ports) {
    const server = https.createServer({ key: pems.private, cert: pems.cert }, handler(port, routes));
    if (socket) attachSocket(server, port);
    server.on('error', (e) => {
      console.error(`port ${port}: ${e.message}`);
      process.exit(1);
    });
    server.listen(port, HOST, () => {
      if (++listening === ports.length) console.log('server stand-in ready');
    });
  }
})();
