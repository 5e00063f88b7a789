#!/usr/bin/env python3
# STAND-IN for the CEP web service (cep.republicavirtual.com.br/web_cep.php), which can't be reached
# from here. It answers that address with the service's XML, looked up in ceps.csv beside it:
# resultado 1 with the address when the CEP is there, 0 with empty fields when not. It listens on
# 127.0.0.1 and is reached as an HTTP proxy (system.net/defaultProxy in the calling program's .config).
# Usage: python3 stubs/cep/servidor_cep.py [port]   (default 8089)
import csv
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape

CAMPOS = ("uf", "cidade", "bairro", "tipo_logradouro", "logradouro")


def carregar():
    with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "ceps.csv"), encoding="utf-8") as arquivo:
        return {linha["cep"]: linha for linha in csv.DictReader(arquivo, delimiter=";")}


class Servico(BaseHTTPRequestHandler):
    ceps = carregar()

    def do_GET(self):
        url = urlsplit(self.path)
        if not url.path.endswith("/web_cep.php"):
            self.send_error(404)
            return
        cep = "".join(c for c in parse_qs(url.query).get("cep", [""])[0] if c.isdigit())
        linha = self.ceps.get(cep)
        if linha:
            valores = {"resultado": "1", "resultado_txt": "sucesso - cep completo"}
            valores.update((campo, linha[campo]) for campo in CAMPOS)
        else:
            valores = {"resultado": "0", "resultado_txt": "servico indisponivel/cep invalido"}
            valores.update((campo, "") for campo in CAMPOS)
        corpo = '<?xml version="1.0" encoding="utf-8"?>\n<webservicecep>\n' + "".join(
            "\t<%s>%s</%s>\n" % (k, escape(v), k) for k, v in valores.items()) + "</webservicecep>\n"
        dados = corpo.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(dados)))
        self.end_headers()
        self.wfile.write(dados)


if __name__ == "__main__":
    porta = int(sys.argv[1]) if len(sys.argv) > 1 else 8089
    HTTPServer(("127.0.0.1", porta), Servico).serve_forever()
