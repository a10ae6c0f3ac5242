#!/usr/bin/env python3
# Stand-in for the app's web servers, reached as an HTTP proxy through the standard http_proxy setting, so the
# host names in the app stay as they are: news.example and api.example (JSON lists, image links, book archives),
# maps.google.com (the geocoder) and verses.example (the verse API). Every answer is computed from the request,
# the app's own content (the head's Assets/learndoa.sql) and data.json.
# Usage: server.py [port]   (port 0: any free port; the port is printed on the first line)
import datetime, json, math, os, random, sqlite3, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
ASSETS = os.path.join(HERE, '..', '..', '002_AuditAppAndroid', 'src', 'AuditApp.Android', 'AuditApp.Android', 'Assets')
DATA = json.load(open(os.path.join(HERE, 'data.json'), encoding='utf-8'))
content = sqlite3.connect(':memory:', check_same_thread=False)
content.row_factory = sqlite3.Row
content.executescript(open(os.path.join(ASSETS, 'learndoa.sql'), encoding='utf-8').read())


def doa(where='1', args=(), order='rowid', limit=-1):
    rows = content.execute(f"SELECT rowid, * FROM Store WHERE brand = 'a0' AND {where} ORDER BY {order} LIMIT ?", (*args, limit))
    return [dict(r) for r in rows]


def items(rows):
    return {'value': {'items': rows}}


def today():
    return datetime.date.today().isoformat()


def brands(q):
    rows = content.execute("SELECT priceold AS itemid, 'Doa Level ' || priceold AS brand, COUNT(*) AS total FROM Store WHERE brand = 'a0' GROUP BY priceold")
    return items([dict(r) for r in rows])


def gadgets(q):
    return items([{'itemid': r['rowid'], 'brand': r['brand'], 'pricenew': r['pricenew'], 'priceold': r['priceold'], 'gadget': r['image1']}
                  for r in doa('priceold = ?', (int(q.get('brandid', '0')),), 'pricenew')])


def stores(q):
    if 'gadget' in q:
        word = '%' + q['gadget'] + '%'
        return items(doa('(gadget LIKE ? OR image1 LIKE ? OR image2 LIKE ?)', (word, word, word)))
    if 'pricemin' in q:
        return items(doa('priceold BETWEEN ? AND ?', (int(q['pricemin']), int(q['pricemax']))))
    return items(doa(order='rowid DESC', limit=int(q.get('limit', '-1'))))


def stamp(time):
    hours, minutes = time.split(':')
    return str(int(hours) * 3600 + int(minutes) * 60)


def programs(q):
    text = q.get('search', '').lower()
    return items([dict(p, image2=stamp(p['image1']), stampx=today()) for p in DATA['programs']
                  if text in p['gadget'].lower() or text in p['brand'].lower()])


def times(q):
    city = next((c for c in DATA['cities'] if str(c['itemid']) == q.get('itemid')), {'times': {}})
    return items([{'brand': city['name'], 'gadget': name, 'pricenew': i + 1, 'image1': time, 'image2': stamp(time), 'stampx': today()}
                  for i, (name, time) in enumerate(city['times'].items())])


def images(q):
    words = [w for w in q.get('q', '').lower().split() if len(w) > 2]
    return {'items': [{'link': i['link']} for i in DATA['images'] if any(w in i['title'].lower() for w in words)]}


def geocode(q):
    lat, lng = (float(v) for v in q['latlng'].split(','))
    km = lambda c: 6371 * math.hypot(math.radians(c['lat'] - lat), math.radians(c['lng'] - lng) * math.cos(math.radians(lat)))
    near = sorted((c for c in DATA['cities'] if km(c) < 50), key=km)
    return {'results': [{'address_components': [
        {'long_name': c['name'], 'short_name': c['name'], 'types': ['administrative_area_level_2', 'political']},
        {'long_name': 'Indonesia', 'short_name': 'ID', 'types': ['country', 'political']}]} for c in near]}


def verse(q):
    found = [v for v in DATA['verses'] if v['lang'] == q.get('lang', 'en')]
    return random.choice(found) if found else {}


ROUTES = {'brandq1.php': brands, 'gadgetq1.php': gadgets, 'storeq1.php': stores, 'storeq4.php': stores,
          'store5.php': programs, 'waktu.php': times, 'gimage.php': images, 'json': geocode, 'verse': verse}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        name = os.path.basename(url.path.rstrip('/'))
        path = os.path.join(HERE, 'files', name)
        if name in ROUTES:
            query = {k: v[0] for k, v in parse_qs(url.query).items()}
            self.answer(200, json.dumps(ROUTES[name](query)).encode(), 'application/json')
        elif name and os.path.isfile(path):
            with open(path, 'rb') as f:
                self.answer(200, f.read(), 'application/gzip')
        else:
            self.answer(404, b'not found', 'text/plain')

    def answer(self, status, body, kind):
        self.send_response(status)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == '__main__':
    server = ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1]) if len(sys.argv) > 1 else 8089), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
