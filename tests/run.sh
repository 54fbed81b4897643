#!/bin/sh
cd "$(dirname "$0")/.."
U=http://127.0.0.1:8080 DB=postgresql://belletra:belletra@127.0.0.1/belletra J=$(mktemp) P=0 F=0
curl -s $U >/dev/null || { sh start.sh || exit 1; S=1; }
curl -s --retry 30 --retry-delay 2 $U/Admin/Login >/dev/null
q() { psql -tAq $DB -c "$1" | xargs; }
g() { curl -s -i -b $J -c $J "$U/Admin/$@"; }
t() { if echo "$2" | grep -q "$3"; then P=$((P+1)); else F=$((F+1)); echo "FAIL: $1"; fi; }
q "TRUNCATE admin, shop, shopowner, request RESTART IDENTITY;
INSERT INTO admin VALUES ('boss', 'pw');
INSERT INTO shop (name, openstatus) VALUES ('Alpha', 'open'), ('Beta', 'pending'), ('Gamma', 'open'), ('Delta', 'pending');
INSERT INTO shopowner (name, contact, email, sid) VALUES ('Ann', '1', 'a@x', 1), ('Bob', '2', 'b@x', 2), ('Cid', '3', 'c@x', 3), ('Dan', '4', 'd@x', 4);
INSERT INTO request (uid) VALUES (1), (2), (4);" >/dev/null
t "login" "$(g Login)" 'name="pass"'
t "sign-in" "$(g Admin -d 'name=boss&pass=pw' | grep -o 'Alpha\|Gamma\|Beta\|Delta' | xargs)" '^Alpha Gamma$'
t "session" "$(g Admin)" 'Gamma'
t "wrong password" "$(curl -si $U/Admin/Admin -d 'name=boss&pass=no')" 'Location: /'
t "signed out" "$(curl -s "$U/Admin/approve?shop=4" "$U/Admin/remove?id=1"; q 'SELECT openstatus FROM shop ORDER BY id')" '^open pending open pending$'
t "requests" "$(g requests | grep -c 'Beta: Bob, 2, b@x\|Delta: Dan, 4, d@x')" '^2$'
t "approve" "$(g 'approve?shop=2')" 'Location: /Admin/requests'
t "approve rows" "$(q 'SELECT openstatus FROM shop WHERE id = 2; SELECT uid FROM request')" '^open 4$'
t "remove" "$(g 'remove?id=3')" 'Location: /Admin/Admin'
t "remove rows" "$(q 'SELECT openstatus FROM shop WHERE id = 3; SELECT uid FROM request ORDER BY id')" '^pending 4 3$'
t "error view" "$(g 'remove?id=99')" '<h1>Error'
t "web api" "$(curl -s $U/api/x)" "No type was found that matches the controller named 'x'"
[ "$S" ] && sh start.sh stop
echo "$P passed, $F failed"
[ $F = 0 ]
