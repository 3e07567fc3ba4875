// Stand-in for the game's server (not the real one): accounts and the profile's pages. Password and e-mail
// changes, profile update, referral and game history, KYC (PHP API), withdraw (PHP API) and transactions.
// State added: users[].created/referralBonus, kyc {userId: record}, gameHistory [], transactions [].
// Test control: POST /_control/kyc {mobile, is_aadharVerified?, is_panVerified?, is_bankVerified?} (an admin's review),
//               POST /_control/gameHistory {mobile, tableId, gameType, betValue, isWin, winOrLossAmount} (a finished game).
'use strict';
const REFERRAL_BONUS = 50; // credited to the referrer's referredAmt when a referred user signs up

module.exports = (ctx) => {
  const { api, php, ok, fail, byMobile, byId, num } = ctx;
  const list = (key) => (ctx.state[key] ??= []);
  const now = () => new Date().toISOString().slice(0, 19).replace('T', ' ');
  const str = (v) => String(v ?? '').trim();

  // A referral code at sign-up credits the referrer; the new user's row is the referrer's history.
  const signUp = api['/signUp'];
  api['/signUp'] = (b) => {
    const reply = signUp(b);
    const u = byMobile(str(b.mobile));
    if (reply.status && u) {
      u.created = now();
      const referrer = ctx.state.users.find((x) => x !== u && x.referalCode === u.referredBy);
      if (referrer) {
        u.referralBonus = String(REFERRAL_BONUS);
        referrer.referredAmt = String(num(referrer.referredAmt) + REFERRAL_BONUS);
      }
    }
    return reply;
  };

  api['/changePassword'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    if (str(b.oldPassword) !== u.password) return fail('Old password does not match');
    if (!str(b.newPassword)) return fail('Password is required');
    if (str(b.newPassword) !== str(b.confirmPassword)) return fail('New password and confirm password do not match');
    u.password = str(b.newPassword);
    return ok('Password changed successfully');
  };

  // Forgot password, after the OTP: a form post {user_id, newPassword, confirmPassword}.
  api['/changePasswordv1'] = (b) => {
    const u = byId(b.user_id);
    if (!u) return fail('Invalid User');
    if (!str(b.newPassword)) return fail('Password is required');
    if (str(b.newPassword) !== str(b.confirmPassword)) return fail('Password not match');
    u.password = str(b.newPassword);
    return ok('Password changed successfully');
  };

  // RequestType.ChangeEmail: {old_emailId, updated_emailId, password}; an OTP goes to the new address.
  api['/GetUserDataByEmail'] = (b) => {
    const u = ctx.state.users.find((x) => x.emailId === str(b.old_emailId) && x.password === str(b.password));
    if (!u) return fail('Invalid User');
    const email = str(b.updated_emailId);
    if (!email) return fail('Email id is required');
    if (ctx.state.users.some((x) => x !== u && x.emailId === email)) return fail('Email id already registered');
    u.emailId = email;
    u.otp = ctx.newOtp();
    console.log(`OTP for ${email}: ${u.otp}`);
    return ok('Otp is sent on your mail id', { emailId: email });
  };

  // Form post {userId, name, email, mobile, country_name}.
  api['/updateProfile'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    const mobile = str(b.mobile), email = str(b.email);
    if (ctx.state.users.some((x) => x !== u && x.mobile === mobile)) return fail('Mobile number already registered');
    if (email && ctx.state.users.some((x) => x !== u && x.emailId === email)) return fail('Email id already registered');
    Object.assign(u, { userName: str(b.name), emailId: email, mobile, countryName: str(b.country_name) });
    return ok('Profile updated successfully');
  };

  api['/myReferrRecord'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    const rows = ctx.state.users.filter((x) => x !== u && x.referredBy && x.referredBy === u.referalCode);
    return ok('Referral records', {
      result: rows.map((x) => ({ referralUser: x.userName, singupAmt: x.referralBonus || '0', date: x.created || now() })),
    });
  };

  api['/getGameHistory'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    return ok('Game history', { result: list('gameHistory').filter((g) => g.userId === String(u.userId)) });
  };

  api['/getTransactions'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    return ok('Transactions', { response: list('transactions').filter((t) => t.userId === String(u.userId)) });
  };

  // KYC record of a user, all strings: the ID keys from the start, the bank keys only once bank details are sent.
  const kycOf = (u) => {
    const all = (ctx.state.kyc ??= {});
    return (all[u.userId] ??= {
      adharCard_no: '', is_aadharVerified: '', panCard_no: '', is_panVerified: '', kyc_status: '', aadharUserName: '', panUserName: '',
      documents: {},
    });
  };
  // Verified when both ID proofs are; Rejected or Pending when one is; empty before anything is sent.
  const kycStatus = (k) => {
    const ids = [k.is_aadharVerified, k.is_panVerified];
    if (ids.every((s) => s === 'Verified')) return 'Verified';
    return ['Rejected', 'Pending'].find((s) => ids.includes(s)) || '';
  };
  const publicKyc = (k) => { const { documents, ...rest } = k; return rest; };
  ctx.kycOf = kycOf;

  php['/PhpApis/index.php/Kyc/getKyc'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    return ok('KYC details', { data: publicKyc(kycOf(u)) });
  };

  // Bank form {accno, accHolderName, ifsc, bankName, bankCity}, ID numbers {aadharNo, aadharUserName, panNo,
  // panUserName} and base64 documents {aadharFrontImg, aadharBackImg, aadharpdf, panImg, panpdf}: each sent part is
  // stored and goes to Pending review.
  php['/PhpApis/index.php/Kyc/addKyc'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User');
    const k = kycOf(u);
    let sent = false;
    const bank = { accno: 'accno', accHolderName: 'acc_holderName', ifsc: 'ifsc', bankName: 'bank_name', bankCity: 'bank_city' };
    if (Object.keys(bank).some((f) => str(b[f]))) {
      for (const [f, key] of Object.entries(bank)) k[key] = str(b[f]);
      k.is_bankVerified = 'Pending';
      sent = true;
    }
    const proofs = [['is_aadharVerified', 'aadharNo', 'adharCard_no', 'aadharUserName', ['aadharFrontImg', 'aadharBackImg', 'aadharpdf']],
      ['is_panVerified', 'panNo', 'panCard_no', 'panUserName', ['panImg', 'panpdf']]];
    for (const [status, noField, noKey, nameField, docs] of proofs) {
      const given = docs.filter((d) => str(b[d]));
      if (!str(b[noField]) && !given.length) continue;
      if (str(b[noField])) k[noKey] = str(b[noField]);
      if (str(b[nameField])) k[nameField] = str(b[nameField]);
      for (const d of given) k.documents[d] = Buffer.from(str(b[d]), 'base64').length;
      k[status] = 'Pending';
      sent = true;
    }
    if (!sent) return fail('No KYC details given');
    k.kyc_status = kycStatus(k);
    return ok('kyc added succesfully');
  };

  // {userId, userMobileNo, orderId, paymentType: "bank"|"paytm", withdrawAmount}: paid from the win wallet.
  php['/PhpApis/index.php/Withdraw/addWithdrawAmount'] = (b) => {
    const u = byId(b.userId);
    if (!u) return fail('Invalid User', { msg: 'Invalid User' });
    const amount = num(b.withdrawAmount);
    if (amount <= 0) return fail('Invalid withdraw amount', { msg: 'Invalid withdraw amount' });
    if (amount > num(u.winWallet)) return fail('Insufficient win wallet balance', { msg: 'Insufficient win wallet balance' });
    u.winWallet = String(num(u.winWallet) - amount);
    list('transactions').push({
      userId: String(u.userId), type: 'Withdraw', paymentType: str(b.paymentType), amount: String(amount),
      orderId: str(b.orderId), status: 'Pending', created: now(), userMobileNo: str(b.userMobileNo),
    });
    return ok('Withdraw amount successfully', { msg: 'Withdraw amount successfully' });
  };

  api['/_control/kyc'] = (b) => {
    const u = byMobile(b.mobile);
    if (!u) return [404, fail('Invalid User')];
    const k = kycOf(u);
    for (const f of ['is_aadharVerified', 'is_panVerified', 'is_bankVerified']) if (f in b) k[f] = str(b[f]);
    k.kyc_status = kycStatus(k);
    return ok('KYC updated', { data: publicKyc(k) });
  };

  api['/_control/gameHistory'] = (b) => {
    const u = byMobile(b.mobile);
    if (!u) return [404, fail('Invalid User')];
    const row = { userId: String(u.userId), dateAndTime: now() };
    for (const f of ['tableId', 'gameType', 'betValue', 'isWin', 'winOrLossAmount']) row[f] = str(b[f]);
    list('gameHistory').push(row);
    return ok('Game added', { row });
  };
};
