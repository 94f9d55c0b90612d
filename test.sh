#!/bin/bash
# Starts the site with start.sh on a fresh pos database and tests each job over HTTP.
cd "$(dirname "$0")"
url=http://127.0.0.1:8080
passed=0; failed=0
check() { if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
sql() { mysql -N pos -e "$1"; }
field() { sed -n "s/.*id=\"$1\" value=\"\([^\"]*\)\".*/\1/p" <<< "$page"; }
# Posts the form of page $1 back with the fields given after it; sets page and its status and redirect.
post() {
    page=$(curl -s "$url/$1")
    page=$(curl -s -w '\n%{http_code} %{redirect_url}' --data-urlencode "__VIEWSTATE=$(field __VIEWSTATE)" \
        --data-urlencode "__EVENTVALIDATION=$(field __EVENTVALIDATION)" "$url/$@")
    status=$(tail -n 1 <<< "$page")
}
form() { post "$1" -d btnSave=Save -d "txtIncomeCode=$2" -d "txtIncomeName=$3" -d ddlSaleMode=2 \
    -d "txtIncomeAmount=$4" -d ddlAmountOrPercent=1 -d ddlVATType=2 -d chkActivated=on; }
stop() { kill "$(cat mono.pid)"; nginx -p . -c nginx.conf -s stop 2> /dev/null; }
trap stop EXIT

service mariadb start > /dev/null
mysql -e "DROP DATABASE IF EXISTS pos"
./start.sh || exit 1
for i in $(seq 60); do curl -sf "$url/settingOtherIncome.aspx" > /dev/null && break; sleep 1; done

page=$(curl -s "$url/settingOtherIncome.aspx")
check "list: Thai no-data text when there are no rows" 'grep -q "ไม่มีข้อมูล" <<< "$page"'

sql "INSERT INTO otherincometype (IncomeCode,IncomeName,SaleMode,IncomeAmount,AmountOrPercent,VATType,Deleted) VALUES
    ('A1','<b>Tip</b>',1,1234.5,0,1,0), ('T1','Service',2,10,1,2,0), ('D1','Gone',1,5,0,0,1)"
page=$(curl -s "$url/settingOtherIncome.aspx")
check "list: live rows with sale mode, CurrencyFormat, type and VAT text, encoded name; no deleted row" \
    'grep -q "&lt;b&gt;Tip&lt;/b&gt;</td><td align=.left.>Dine In</td><td align=.right.>1,234.50</td><td align=.center.>Amount</td>.*Include VAT" <<< "$page" &&
     grep -q ">Service</td><td align=.left.>Take Away</td><td align=.right.>10.00</td><td align=.center.>%</td>.*Exclude VAT" <<< "$page" &&
     ! grep -q Gone <<< "$page"'

page=$(curl -s "$url/settingOtherIncome.aspx?del=2")
check "delete: ?del=ID deletes that row only and alerts" \
    '[ "$(sql "SELECT GROUP_CONCAT(Deleted ORDER BY IncomeTypeID) FROM otherincometype")" = 0,1,1 ] &&
     grep -q "alert(.Delete Success\..)" <<< "$page"'

page=$(curl -s "$url/settingOtherIncome.aspx?del=abc")
check "delete: ?del=abc changes nothing and shows the error" \
    '[ "$(sql "SELECT GROUP_CONCAT(Deleted ORDER BY IncomeTypeID) FROM otherincometype")" = 0,1,1 ] &&
     grep -q "id=.lbError.[^>]*>[^<]" <<< "$page"'

check "Add button: redirects to addOtherIncome.aspx?add=1" \
    'post settingOtherIncome.aspx -d __EVENTTARGET=linAddOtherIncome && [ "$status" = "302 $url/addOtherIncome.aspx?add=1" ]'

check "add: saves a new row that the list shows with its sale mode" \
    'form "addOtherIncome.aspx?add=1" N1 New 7.5 && [ "$status" = "302 $url/settingOtherIncome.aspx" ] &&
     [ "$(sql "SELECT SaleMode, IncomeAmount, AmountOrPercent, VATType, Activated, Deleted FROM otherincometype WHERE IncomeCode = '\''N1'\''")" = "$(printf "2\t7.5000\t1\t2\t1\t0")" ] &&
     curl -s "$url/settingOtherIncome.aspx" | grep -q ">N1</td><td align=.left.>New</td><td align=.left.>Take Away<"'

page=$(curl -s "$url/addOtherIncome.aspx?edit=1")
check "edit: shows the row's values and saves a change to that row only" \
    'grep -q "value=\"A1\"" <<< "$page" &&
     form "addOtherIncome.aspx?edit=1" A1 Renamed 3 && [ "$status" = "302 $url/settingOtherIncome.aspx" ] &&
     [ "$(sql "SELECT GROUP_CONCAT(IncomeName ORDER BY IncomeTypeID) FROM otherincometype")" = "Renamed,Service,Gone,New" ]'

check "add: a bad amount writes nothing and shows the error" \
    'form "addOtherIncome.aspx?add=1" B1 Bad abc && [ "$status" = "200 " ] && [ "$(sql "SELECT COUNT(*) FROM otherincometype")" = 4 ] &&
     grep -q "id=.lbError.[^>]*>[^<]" <<< "$page"'

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
