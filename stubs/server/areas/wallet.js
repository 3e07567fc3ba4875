// Stand-in for the game's server (not the real one): wallet, withdraw limit and redeem, fortune wheel, bonus and
// coin packages. KYC and withdraw: accounts.js.
// Test control: POST /_control/wallet {mobile, kyc?: {getKyc field: value}, lastSpinDate?: hours ago (null: never),
// withdrawBlocked?: payouts blocked for this user, spinPrizes?: [n]}
'use strict';


// "yyyy-MM-dd HH:mm:ss" in local time, as the client parses lastSpinDate.
const stamp = (d) => {
  const p = (n) => String(n).padStart(2, '0');
  return `${d.getFullYear()}-${p(d.getMonth() + 1)}-${p(d.getDate())} ${p(d.getHours())}:${p(d.getMinutes())}:${p(d.getSeconds())}`;
};
const NO_SPIN = '0000-00-00 00:00:00';
const DAY = 24 * 3600 * 1000;

module.exports = (ctx) => {
  const { api, php, ok, fail, byId, byMobile, num } = ctx;
  const w = () => (ctx.state.wallet ||= { spinPrizes: [0, 10, 20, 50, 100, 5, 25, 0, 15, 30, 40, 75, 10, 20, 200], redeems: [] });
  const kyc = (u) => ctx.kycOf(u); // the KYC record that accounts.js keeps

  // Login replies carry the day of the last spin (the wheel's availability).
  for (const path of ['/getApiToken', '/login']) {
    const login = api[path];
    api[path] = (b) => {
      const reply = login(b);
      const u = reply.status && reply.result && byId(reply.result.userId);
      if (u) reply.result.lastSpinDate = u.lastSpinDate || NO_SPIN;
      return reply;
    };
  }

  api['/getWithdrawAmountLimit'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    return ok('Withdraw amount limit', {
      kycApproved: kyc(u).kyc_status === 'Verified' ? 'Yes' : 'No',
      blockuser: u.blocked || u.withdrawBlocked ? 'Yes' : 'No',
      withdrawAmountLimit: String(num(u.winWallet)),
    });
  };

  api['/sendRedeemRequest'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    const amount = num(b.redeemAmount);
    if (amount <= 0) return fail('Please enter valid redeem amount');
    if (amount > num(u.winWallet)) return fail('Redeem amount is more than your withdrawable amount');
    u.winWallet = String(num(u.winWallet) - amount);
    w().redeems.push({ userId: String(u.userId), amount: String(amount) });
    return ok('Redeem request sent successfully');
  };

  api['/getSpinPrices'] = () => ok('Spin prices', { result: w().spinPrizes.map((v) => ({ value: String(v) })) });

  api['/addSpinWheel'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    if (u.lastSpinDate && Date.now() - new Date(u.lastSpinDate.replace(' ', 'T')).getTime() < DAY)
      return fail('Spin is not available yet');
    u.lastSpinDate = stamp(new Date());
    u.mainWallet = String(num(u.mainWallet) + num(b.coins));
    return ok(`${num(b.coins)} coins added to your wallet`);
  };

  api['/bonusAdd'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    u.mainWallet = String(num(u.mainWallet) + num(b.amount));
    return ok('Bonus added successfully');
  };

  api['/getcoinpackages'] = (b) => (byId(b.userId) ? ok('Coin packages', { result: [100, 500, 1000].map((c) => ({ coins: String(c) })) }) : fail('Invalid User'));

  api['/_control/wallet'] = (b) => {
    const u = byMobile(b.mobile);
    if (!u) return [404, fail('Invalid User')];
    if (b.kyc) Object.assign(kyc(u), b.kyc);
    if ('lastSpinDate' in b) u.lastSpinDate = b.lastSpinDate === null ? '' : stamp(new Date(Date.now() - num(b.lastSpinDate) * 3600 * 1000));
    if ('withdrawBlocked' in b) u.withdrawBlocked = !!b.withdrawBlocked;
    if (b.spinPrizes) w().spinPrizes = b.spinPrizes;
    return ok('Wallet updated', { user: u, wallet: w() });
  };
};
