# FTP server for the tests: Debian's python3-pyftpdlib on 127.0.0.1, user "tester", password "secret".
# Usage: python3 ftpserver.py FOLDER PORT
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


class Handler(FTPHandler):
    # Mono's FtpWebRequest sends no "TYPE I" before SIZE (.NET on Windows does), and pyftpdlib
    # refuses SIZE in ASCII mode: sessions start in binary mode.
    def on_connect(self):
        self._current_type = 'i'


Handler.authorizer = DummyAuthorizer()
Handler.authorizer.add_user('tester', 'secret', sys.argv[1], perm='elradfmwMT')
FTPServer(('127.0.0.1', int(sys.argv[2])), Handler).serve_forever()
