#!/bin/bash
# Starts the site on a fresh database holding user u with password p, then tries both jobs through nginx
d=$(mktemp -d)
cp -r start nginx.conf src $d && cd $d && rm -f src/App_Data/SysBase.db
sqlite3 src/App_Data/SysBase.db ".read src/App_Data/SysBase.sql" "insert into Users values('u','p')"
set -m
./start & pid=$!
u=http://127.0.0.1:8080
for i in {1..60}; do curl -sfo /dev/null $u/Login.aspx && break; sleep 1; done
pass=0 fail=0
check() { # name, pattern, text
    if grep -q "$2" <<<"$3"; then ((pass++)); else ((fail++)); echo "FAIL: $1"; fi
}
post() { # page, then its fields: posts them back with __VIEWSTATE and __EVENTVALIDATION, as a browser does
    p=$(curl -s -b c -c c "$u/$1")
    a=()
    for f in __VIEWSTATE __EVENTVALIDATION; do a+=(--data-urlencode "$f=$(grep -o "id=\"$f\" value=\"[^\"]*" <<<"$p" | cut -d'"' -f4)"); done
    for f in "${@:2}"; do a+=(--data-urlencode "$f"); done
    curl -Ls -b c -c c "${a[@]}" "$u/$1"
}
login="Login.aspx?ReturnUrl=%2fBaseSet%2fChangePsd.aspx"
check "a wrong password is refused" 用户名或密码不正确 "$(post $login TxbName=u TxbPsd=x BtnLogin=登录)"
check "the anonymous are sent to Login.aspx" Login.aspx "$(curl -s -b c -o /dev/null -w '%{redirect_url}' $u/BaseSet/ChangePsd.aspx)"
post $login TxbName=u TxbPsd=p BtnLogin=登录 >/dev/null
form() { post BaseSet/ChangePsd.aspx TxbOldPsd=$1 TxbNowPsd=$2 TxbCPsd=$3 BtnConfirm=确定; }
check "the form: new and confirmation differ" 两次密码不一致 "$(form p x y)"
check "the form: wrong old password" 原密码不正确 "$(form y x x)"
check "the form: right old password" 修改成功 "$(form p x x)"
check "the form: the new password is stored" "^x$" "$(sqlite3 src/App_Data/SysBase.db "select Psd from Users")"
request() { curl -s -b c "$u/BaseSet/ChangePsd.aspx?otype=changepw&oldpsd=$1&newpsd=p"; }
check "the request: right old password" "^1$" "$(request x)"
check "the request: wrong old password" 原密码不正确 "$(request x)"
echo "$pass passed, $fail failed"
kill -- -$pid
rm -rf $d
((fail == 0))
