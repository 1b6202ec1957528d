#!/bin/bash
# Both jobs through nginx, on a fresh database with user u, password p
d=$(mktemp -d)
cp -r start nginx.conf src $d && cd $d && rm -f src/App_Data/SysBase.db
sqlite3 src/App_Data/SysBase.db ".read src/App_Data/SysBase.sql" "insert into Users values('u','$(openssl passwd -6 p)')"
set -m
./start & pid=$!
u=http://127.0.0.1:8080
pass=0 fail=0
check() {
    if grep -q "$1" <<<"$2"; then ((pass++)); else ((fail++)); echo "FAIL at line ${BASH_LINENO[0]}: $1"; fi
}
post() {
    p=$(curl -s -b c -c c "$u/$1")
    a=()
    for f in __VIEWSTATE __EVENTVALIDATION; do a+=(--data-urlencode "$f=$(grep -o "id=\"$f\" value=\"[^\"]*" <<<"$p" | cut -d'"' -f4)"); done
    for f in "${@:2}"; do a+=(--data-urlencode "$f"); done
    curl -Ls -b c -c c "${a[@]}" "$u/$1"
}
for i in {1..60}; do r=$(curl -s -o /dev/null -w "%{http_code} %{redirect_url}" $u/BaseSet/ChangePsd.aspx); [[ $r =~ ^(000|502) ]] || break; sleep 1; done
check "^302 .*login.aspx" "$r"
login() { post "login.aspx?ReturnUrl=%2fBaseSet%2fChangePsd.aspx" TxbName=u TxbPsd=$1 BtnLogin=登录; }
check 用户名或密码不正确 "$(login x)"
login p >/dev/null
form() { post BaseSet/ChangePsd.aspx TxbOldPsd=$1 TxbNewPsd=$2 TxbCPsd=$3 BtnConfirm=确定; }
check 两次密码不一致 "$(form p x y)"
check 原密码不正确 "$(form y x x)"
check 修改成功 "$(form p x x)"
check '^\$6\$' "$(sqlite3 src/App_Data/SysBase.db "select Psd from Users")"
request() { curl -si -b c "$u/BaseSet/ChangePsd.aspx?otype=changepw&oldpsd=$1&newpsd=p"; }
check "^1$" "$(request x)"
r=$(request x)
check 原密码不正确 "$r"
check "charset=utf-8" "$r"
echo "$pass passed, $fail failed"
kill -- -$pid
rm -rf $d
((fail == 0))
